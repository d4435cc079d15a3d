// The start: plays the engine's part for the scripts in src/. It loads the scene, runs its frames
// with the stand-in's player loop, feeds touches and presses, and calls the handlers that the
// scene's buttons, toggle and slider are wired to (a button's click comes on release).
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// Building the scene only creates objects and sets fields; no Awake, Start or Update runs until
// the first Player.Frame.
var scene = new ShowcaseScene();
// At the fixed 1/60 s step one second is 60 frames; the first wakes every behaviour on an active
// object and starts the enabled ones.
Player.Seconds(1);
// Only active objects are collected, so an inactive Home would list nothing.
Say("The app starts", $"panels shown: {Panels()}; Home holds {string.Join(", ", scene.home.GetComponentsInChildren<CanvasRenderer>().Select(c => c.name))}");

Tap(scene.toGallery.ShowAndHide);
Player.Seconds(1);
Say("Tap the Gallery button", $"panels shown: {Panels()}");

// The button is held through the swipe, so the first of the three frames reports it pressed; the
// same touch is read in every frame until cleared.
Input.SetMouseButton(true);
Input.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(-480, 0) });
Player.Frames(3);
Say("Swipe the pictures left", $"slider at x {scene.slide.target.anchoredPosition.x}");
Input.SetTouches();
Input.SetMouseButton(false);
Player.Seconds(1);
// FindIndex gives -1 if no indicator shows the focused sprite.
var focused = Array.FindIndex(scene.indicators.images, image => image.sprite == scene.focused);
Say("Let go", $"slider snapped to x {scene.slide.target.anchoredPosition.x}; indicator {focused} is lit");

Tap(scene.smallPicture.ShowLargeVersion);
Player.Seconds(2);
Say("Tap a small picture", $"panels shown: {Panels()}");
Tap(scene.largePicture.ActivateFullScreen);
// Find sees only objects active in the hierarchy, so the picture is found only while the
// full-screen view is shown.
var fullScreenImage = GameObject.Find("PhotoFullScreenPicture").GetComponent<Image>();
Say("Tap the large picture", $"full screen shows {fullScreenImage.sprite.name}");
// Closed by hand, not by a click; deactivating also ends coroutines whose objects are no longer
// active.
scene.fullScreen.SetActive(false);
Tap(scene.back.UnanimatedShowAndHide);
Say("Close it and tap Back", $"panels shown: {Panels()}");

// Each finger's earlier position is its position minus its delta, 880 and 1040, 160 apart; now
// they are 320 apart.
Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(800, 540), deltaPosition = new Vector2(-80, 0) },
                 new Touch { phase = TouchPhase.Moved, position = new Vector2(1120, 540), deltaPosition = new Vector2(80, 0) });
Player.Frame();
// Clearing the touches before the next frame keeps the pinch to exactly one frame.
Input.SetTouches();
Player.Frame();
var orbits = string.Join(", ", scene.freeLook.m_Orbits.Select(o => $"{o.m_Height}/{o.m_Radius}"));
Say("Pinch two fingers apart", $"zoom {scene.zoom.zoomValue}; free-look orbits (height/radius) {orbits}");

Tap(() => { scene.turnTable.toggle.isOn = true; scene.turnTable.UpdateEnable3D(); });
// Read right after the click's frame, before any later frame has run.
Say("Switch the turntable to 3D", $"loading widget shown: {scene.turnTable.loadingWidget.activeSelf}; 2D shown: {scene.turnTable.TwoDObject.activeSelf}");
Player.Seconds(0.5f);
Say("Wait", $"loading widget shown: {scene.turnTable.loadingWidget.activeSelf}; 3D shown: {scene.turnTable.ThreeDObject.transform.Find("TurnTableObjects(Clone)") != null}; 2D shown: {scene.turnTable.TwoDObject.activeSelf}");

Say("The video plays", $"{scene.video.videoPlayer.url} at {scene.video.videoPlayer.time:0.0} s; slider {scene.video.slider.value:0.00}");
Input.SetMouseButton(true);
// In this press frame the seek runs in the event slot, before the scripts update, while
// GetMouseButtonDown is true.
Player.Frame(() => scene.video.Seek(0.5f));
Input.SetMouseButton(false);
Player.Frame();
Say("Drag the video slider to the middle", $"video at {scene.video.videoPlayer.time:0.0} s");

Tap(scene.link.OpenURL);
Tap(() => scene.movie.PlayFullScreenMovie("intro.mp4"));

// activeSelf is the panel's own flag, so a panel under an inactive parent still counts.
string Panels() => string.Join(", ", ContextTracker.gameObjectListSingleton.Values.Where(panel => panel.activeSelf).Select(panel => panel.name));

void Say(string step, string seen) => Console.WriteLine($"== {step}: {seen}");

// A person's taps are some time apart: the tracker refuses a second one within 0.25 s.
void Tap(Action click) {
    Thread.Sleep(300);
    // The press goes in one frame; the click runs in the release frame, before the scripts update,
    // while GetMouseButtonUp is true. The sleep passes wall-clock time only, since game time moves
    // with frames.
    Input.SetMouseButton(true);
    Player.Frame();
    Input.SetMouseButton(false);
    Player.Frame(click);
}
