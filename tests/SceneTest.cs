using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The stand-in's state and the scripts' singletons are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts an empty scene and loads the app's scene into it, as the start does, then
/// plays the engine's part: frames, touches, presses and the handlers the scene's controls call.
/// </summary>
public abstract class SceneTest {
    protected readonly ShowcaseScene scene;

    protected SceneTest() {
        Player.NewScene();
        ContextTracker.gameObjectListSingleton.Clear();
        scene = new ShowcaseScene();
    }

    /// <summary>A quick tap: the click comes on release.</summary>
    protected static void Tap(Action click) {
        Input.SetMouseButton(true);
        Player.Frame();
        Input.SetMouseButton(false);
        Player.Frame(click);
    }

    protected static void LongPress(Action click) {
        Input.SetMouseButton(true);
        Player.Frame();
        Thread.Sleep(250);
        Input.SetMouseButton(false);
        Player.Frame(click);
    }

    /// <summary>Past the tracker's 0.25 s between taps.</summary>
    protected static void Later() => Thread.Sleep(260);

    /// <summary>One finger held and moving by that much each frame, then let go.</summary>
    protected static void Drag(float deltaX, float deltaY, int frames) {
        Input.SetMouseButton(true);
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(deltaX, deltaY) });
        Player.Frames(frames);
        Input.SetTouches();
        Input.SetMouseButton(false);
        Player.Frame();
    }

    /// <summary>Two fingers moving apart on x by that much each (together if negative), for one frame.</summary>
    protected float Pinch(float spread) {
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(800, 540), deltaPosition = new Vector2(-spread, 0) },
                         new Touch { phase = TouchPhase.Moved, position = new Vector2(1120, 540), deltaPosition = new Vector2(spread, 0) });
        Player.Frame();
        Input.SetTouches();
        return scene.zoom.zoomValue;
    }

    /// <summary>Once Home has shown, the gallery instead, at once.</summary>
    protected void ShowGallery() {
        Player.Seconds(1.2f);
        Tap(scene.toGallery.UnanimatedShowAndHide);
        Player.Frame();
    }

    protected static string[] Panels() => ContextTracker.gameObjectListSingleton.Values.Where(panel => panel.activeSelf).Select(panel => panel.name).ToArray();

    protected static RectTransform Rect(string name) => (RectTransform)GameObject.Find(name).transform;

    protected static string Printed(Action action) {
        var console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try {
            action();
        } finally {
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
