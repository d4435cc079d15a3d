/*
 * Drives the fresh scene from the base class through what a user does and checks what ends up on
 * screen: switching panels, loading prefabs, the hotspot overlay, camera and pinch gestures,
 * gallery swipes and indicators, full-screen pictures, movie and link buttons, the 3D toggle,
 * orbit scaling and video seeking. Input is fed frame by frame with the base helpers. Many tests
 * first advance 1.2 s so that Home has finished showing. Later() comes before any tap that must
 * not count as too quick.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job the scripts do for a user.</summary>
public class JobTests : SceneTest {
    [Fact]
    public void TapSwitchesContextOnceHideAndShowEnd() {
        // Home must finish showing first; a tap that lands during a transition is refused.
        Player.Seconds(1.2f);
        Tap(scene.toGallery.ShowAndHide);
        // Five frames in, both panels are active: Gallery is showing while Home is still hiding.
        Player.Frames(5);
        Assert.Equal(new[] { "Home", "Gallery" }, Panels());
        // After the 1.5 s transitions, Home's hide has ended and only Gallery stays active.
        Player.Seconds(1.5f);
        Assert.Equal(new[] { "Gallery" }, Panels());
        Assert.Equal("show", scene.tray.trigger);
        // Picture1's transform is kept so it can be read again after Gallery hides.
        var picture = Rect("Picture1");
        Assert.Equal(new Vector2(400, 0), picture.anchoredPosition);

        // Waits out the gap between taps so that the return tap is accepted.
        Later();
        Tap(scene.toHome.ShowAndHide);
        Player.Seconds(1.5f);
        Assert.Equal(new[] { "Home" }, Panels());
        // Home's elements are back in their shown layout: the menu at x 100 and the background at
        // 0.8 alpha.
        Assert.Equal(100, Rect("menu").anchoredPosition.x);
        Assert.Equal(0.8f, Rect("background").GetComponent<Image>().color.a);
        // The kept Picture1 transform still reads (400, 0) once Gallery has hidden.
        Assert.Equal(new Vector2(400, 0), picture.anchoredPosition);
    }

    [Fact]
    public void UnanimatedSwitchIsInstant() {
        Player.Seconds(1.2f);
        // The unanimated switch ends within the tap's frame, so the tracker counts nothing hiding
        // or showing.
        Tap(scene.toGallery.UnanimatedShowAndHide);
        Assert.Equal(new[] { "Gallery" }, Panels());
        Assert.Equal((0, 0), (scene.tracker.hiding, scene.tracker.showing));
        // Home's prefab clone stays under the now inactive Home, unlike after the animated hide
        // below.
        Assert.NotNull(scene.home.transform.Find("Home(Clone)"));
        Tap(scene.toHome.UnanimatedShowAndHide);
        Assert.Equal(new[] { "Home" }, Panels());
    }

    [Fact]
    public void PanelLoadsItsPrefabWhenShownAndUnloadsItWhenHidden() {
        Player.Frame();
        var clone = scene.home.transform.Find("Home(Clone)");
        // One frame after start, the clone has six CanvasRenderers and the tracker counts six
        // elements as showing.
        Assert.Equal(6, clone.gameObject.GetComponentsInChildren<CanvasRenderer>().Length);
        Assert.Equal(6, scene.tracker.showing);
        Player.Seconds(1.2f);
        Tap(scene.toGallery.ShowAndHide);
        Player.Seconds(1.5f);
        // The kept reference compares equal to null, the engine's sign of a destroyed object, so
        // the animated hide unloaded the prefab.
        Assert.True(clone == null);
        Assert.Null(scene.home.transform.Find("Home(Clone)"));
        Later();
        Tap(scene.toHome.ShowAndHide);
        // Showing Home again creates a new clone within the tap's own frame.
        Assert.NotNull(scene.home.transform.Find("Home(Clone)"));
    }

    [Fact]
    public void OverlayFollowsItsTargetButHoldsDuringTransitions() {
        Player.Seconds(1.2f);
        Assert.Equal(new Vector3(1060, 590, 0), scene.hotspot.transform.position);
        Tap(scene.toGallery.ShowAndHide);
        // The target moves mid-transition, but for that frame the hotspot keeps its x of 1060.
        scene.hotspot.referenceTarget.position = new Vector3(200, 50, 0);
        Player.Frame();
        Assert.Equal(1060, scene.hotspot.transform.position.x);
        Player.Seconds(1.5f);
        // Once the transition ends, the hotspot follows the moved target and its x becomes 1160.
        Assert.Equal(1160, scene.hotspot.transform.position.x);
    }

    [Fact]
    public void CameraBrainRunsOnlyWhileTheNewestTouchMovesAndTheZoomHolds() {
        // With a single moving touch, that touch is the newest one, so the brain runs.
        var moving = new Touch { phase = TouchPhase.Moved };
        Input.SetTouches(moving);
        Player.Frame();
        Assert.True(scene.brain.enabled);
        // A pinch changes the zoom, and the brain stops.
        Pinch(80);
        Assert.False(scene.brain.enabled);
        // The newest touch is now stationary, so the brain stays off.
        Input.SetTouches(moving, new Touch { phase = TouchPhase.Stationary });
        Player.Frame();
        Assert.False(scene.brain.enabled);
        Input.SetTouches(moving);
        Player.Frame();
        // Once the touches are gone, the brain still ends up disabled.
        Input.SetTouches();
        Player.Frame();
        Assert.False(scene.brain.enabled);
    }

    [Fact]
    public void SwipeMovesTheSliderWithinDragLimitsAndSnapsOnRelease() {
        ShowGallery();
        var target = scene.slide.target;
        // Three frames of -480 add up to -1440, but the slider stops at -450 at release.
        Drag(-480, 0, 3);
        Assert.Equal(-450, target.anchoredPosition.x);
        // Within a second it snaps to -400: -450 / 400 = -1.125, which rounds to one step.
        Player.Seconds(1);
        Assert.Equal(-400, target.anchoredPosition.x);
        // Starting from -400, ten frames reach only -900, which snaps to -800.
        Drag(-480, 0, 10);
        Assert.Equal(-900, target.anchoredPosition.x);
        Player.Seconds(1);
        Assert.Equal(-800, target.anchoredPosition.x);

        // Resetting y leaves x at -800.
        scene.slide.ResetYPosition();
        Player.Seconds(5);
        Assert.Equal(-800, target.anchoredPosition.x);
        scene.slide.ResetXPosition();
        Player.Seconds(1);
        Assert.Equal(new Vector2(0, 0), target.anchoredPosition);
    }

    [Fact]
    public void QuickTapOpensThePictureFullScreenAndTheSliderHoldsStill() {
        ShowGallery();
        Tap(scene.smallPicture.GetComponent<HideShowBehavior>().UnanimatedShowAndHide);
        // A long press is no click, so full screen stays off.
        LongPress(scene.largePicture.ActivateFullScreen);
        Assert.False(scene.fullScreen.activeSelf);
        Tap(scene.largePicture.ActivateFullScreen);
        Assert.True(scene.fullScreen.activeSelf);
        // A quick tap shows the full-screen picture with the large sprite named photo0-large.
        Assert.Equal("photo0-large", GameObject.Find("PhotoFullScreenPicture").GetComponent<Image>().sprite.name);
        Drag(-480, 0, 3);
        // While full screen is up, a swipe leaves the slider at x 0.
        Assert.Equal(0, scene.slide.target.anchoredPosition.x);
    }

    [Fact]
    public void MovieButtonAsksThePlayerForThatMovie() {
        // The movie request is seen through the console: a line that names the file and the
        // control mode.
        var printed = Printed(() => Tap(() => scene.movie.PlayFullScreenMovie("intro.mp4")));
        Assert.Contains("[movie player] playing intro.mp4 full screen, Full controls", printed);
    }

    [Fact]
    public void LinkOpensItsUrlAndAnEmptyOneNothing() {
        Assert.Contains("[browser] opening https://example.org/showcase", Printed(() => Tap(scene.link.OpenURL)));
        scene.link.url = "";
        // With the url set to empty, the tap prints no browser line.
        Assert.DoesNotContain("[browser]", Printed(() => Tap(scene.link.OpenURL)));
    }

    [Fact]
    public void SmallPictureOpensItsLargeVersionButNotDuringAVerticalRoll() {
        ShowGallery();
        // A drag of 108 on y starts a vertical roll, and during it the tap does not open Large.
        Drag(0, 108, 1);
        Tap(scene.smallPicture.ShowLargeVersion);
        Assert.DoesNotContain("Large", Panels());
        // A second later the roll is over, and the same tap shows Large next to Gallery.
        Player.Seconds(1);
        Tap(scene.smallPicture.ShowLargeVersion);
        Assert.Equal(new[] { "Gallery", "Large" }, Panels());
    }

    [Fact]
    public void IndicatorAtTheSnappedStepIsLitAndButtonsJump() {
        ShowGallery();
        var images = scene.indicators.images;
        // At x 0, the first of the three indicators has the focused sprite.
        Assert.Equal(new[] { scene.focused, scene.unfocused, scene.unfocused }, images.Select(image => image.sprite));
        Tap(() => scene.indicators.MoveToPictureX(-800));
        Player.Frame();
        // x -800 is two 400-unit steps along, so the third indicator is lit.
        Assert.Equal(new[] { scene.unfocused, scene.unfocused, scene.focused }, images.Select(image => image.sprite));
        Tap(() => scene.indicators.MoveToPictureY(300));
        Player.Frame();
        // Moving to y 300 keeps x, so the slider lands at (-800, 300).
        Assert.Equal(new Vector2(-800, 300), scene.slide.target.anchoredPosition);
    }

    [Fact]
    public void ThreeDToggleLoadsTheModelBehindTheLoadingWidgetThenSwapsViews() {
        Player.Seconds(1.2f);
        var turnTable = scene.turnTable;
        Tap(() => { turnTable.toggle.isOn = true; turnTable.UpdateEnable3D(); });
        // When the toggle turns on, the loading widget shows and the canvas is hidden while the 2D
        // view remains.
        Assert.True(turnTable.loadingWidget.activeSelf);
        Assert.False(turnTable.CanvasToDeactivate.activeSelf);
        Assert.True(turnTable.TwoDObject.activeSelf);
        Later();
        // While the model loads, a switch tap is refused and Home stays the only active panel.
        Tap(scene.toGallery.ShowAndHide);
        Assert.Equal(new[] { "Home" }, Panels());

        Player.Seconds(0.5f);
        // Within half a second the model's clone sits under the 3D object, the views have swapped
        // and the canvas is back.
        Assert.NotNull(turnTable.ThreeDObject.transform.Find("TurnTableObjects(Clone)"));
        Assert.Equal((true, false), (turnTable.ThreeDObject.activeSelf, turnTable.TwoDObject.activeSelf));
        Assert.Equal((false, true), (turnTable.loadingWidget.activeSelf, turnTable.CanvasToDeactivate.activeSelf));
        Later();
        Tap(scene.toGallery.ShowAndHide);
        Assert.Contains("Gallery", Panels());

        Tap(() => { turnTable.toggle.isOn = false; turnTable.UpdateEnable3D(); });
        Player.Frames(2);
        // Turning the toggle off swaps back to the 2D view within two frames.
        Assert.Equal((false, true), (turnTable.ThreeDObject.activeSelf, turnTable.TwoDObject.activeSelf));
    }

    [Fact]
    public void FreeLookOrbitsShrinkWithTheZoomDownToTheirFloors() {
        float[] Orbits() {
            Player.Frame();
            // Flattens each orbit into its height and radius, read one frame after the zoom is
            // set.
            return scene.freeLook.m_Orbits.SelectMany(orbit => new[] { orbit.m_Height, orbit.m_Radius }).ToArray();
        }
        scene.zoom.zoomValue = 30;
        // At zoom 30 every value is 0.7 of its zoom-0 value, for example 600 to 420 and 500 to
        // 350.
        Assert.Equal(new[] { 420f, 280, 210, 420, 70, 350 }, Orbits());
        scene.zoom.zoomValue = 75;
        // At zoom 75 the heights and the last radius stop at half of their zoom-0 values (300,
        // 150, 50, 250); the first two radii are at a quarter.
        Assert.Equal(new[] { 300f, 100, 150, 150, 50, 250 }, Orbits());
        scene.zoom.zoomValue = 0;
        Assert.Equal(new[] { 600f, 400, 300, 600, 100, 500 }, Orbits());
    }

    [Fact]
    public void DesktopVideoPlaysFromStreamingAssetsAndSeeksOnlyDuringAPress() {
        Player.Seconds(3);
        var video = scene.video.videoPlayer;
        // After three seconds the video plays from the streaming assets folder.
        Assert.Equal(Application.streamingAssetsPath + "/intro.mp4", video.url);
        Assert.True(video.isPlaying);
        // The slider shows time / 120; seeking to 0.5 below gives 60, which matches.
        Assert.Equal(video.time / 120, scene.video.slider.value, 0.001);
        scene.video.Seek(0.5f);
        // Without a press, Seek leaves the time at about 3.
        Assert.Equal(3, video.time, 0.1);
        Input.SetMouseButton(true);
        Player.Frame(() => scene.video.Seek(0.5f));
        // With the button held in the same frame, Seek(0.5) jumps to 60.
        Assert.Equal(60, video.time, 0.1);
    }

    [Fact]
    public void PinchZoomsWithinZeroTo75AndThePanIsBoundedByTheZoom() {
        Player.Frame();
        // Two fingers 320 apart each move 80 outward, and one pinch brings the zoom to 30.
        Assert.Equal(30, Pinch(80));
        Assert.Equal(0, Pinch(-80));
        Pinch(80);
        Pinch(80);
        // The pinches go 0, 30, 60, then 90 is clamped to 75.
        Assert.Equal(75, Pinch(80));

        Input.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(800, 800) });
        Player.Frame();
        // A large pan at zoom 75 is bounded at 0.9 of the zoom on x and 0.66 on y.
        Assert.Equal(75 * 0.9, scene.zoom.zoomX, 0.01);
        Assert.Equal(75 * 0.66, scene.zoom.zoomY, 0.01);
        Pinch(-80);
        Pinch(-80);
        Pinch(-80);
        // Three inward pinches take the zoom 75, 45, 15, then 0, and the pan bounds shrink to 0
        // with it.
        Assert.Equal((0f, 0f), (scene.zoom.zoomX, scene.zoom.zoomY));
    }
}
