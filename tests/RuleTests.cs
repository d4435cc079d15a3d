/*
 * Checks the rules under the job tests: the tracker refusing taps that are too soon, held too long
 * or made during a transition; a multi-context switch hiding only the names it lists; the
 * fail-safe that shows a requested panel again; the directions elements slide and fade in on hide
 * and show; and how the slider rounds and clamps on release. Where a rule concerns a path rather
 * than an end state, values are recorded on each frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : SceneTest {
    [Fact]
    public void TrackerRefusesAQuickSecondTapALongPressAndTapsDuringATransition() {
        Player.Seconds(1.2f);
        Tap(scene.toHome.ShowAndHide);
        // Tapping Home while it is shown still fires the tray's show trigger.
        Assert.Equal("show", scene.tray.trigger);
        scene.tray.trigger = null;
        Tap(scene.toGallery.ShowAndHide);
        // The trigger was cleared, so staying null shows that this too-quick tap did nothing.
        Assert.Null(scene.tray.trigger);
        Later();
        // A press held 250 ms counts as a long press and is refused.
        LongPress(scene.toGallery.ShowAndHide);
        Assert.Null(scene.tray.trigger);
        // A quick tap right after it is accepted.
        Tap(scene.toGallery.ShowAndHide);
        Assert.Equal("show", scene.tray.trigger);
        scene.tray.trigger = null;
        Later();
        Tap(scene.toHome.ShowAndHide);
        // Though past the gap, a tap during the running switch is refused, and both panels stay
        // active.
        Assert.Null(scene.tray.trigger);
        Assert.Equal(new[] { "Home", "Gallery" }, Panels());
    }

    [Fact]
    public void MultiContextLeavesOtherPanelsAloneAndHidesOnlyNamesToHide() {
        Player.Seconds(1.2f);
        // From Home alone, back brings in Gallery without hiding Home.
        Tap(scene.back.ShowAndHide);
        Player.Seconds(1.6f);
        Assert.Equal(new[] { "Home", "Gallery" }, Panels());
        Later();
        Tap(scene.smallPicture.ShowLargeVersion);
        Player.Seconds(1.6f);
        // Large joins both panels without hiding either one.
        Assert.Equal(new[] { "Home", "Gallery", "Large" }, Panels());
        Later();
        Tap(scene.back.ShowAndHide);
        Player.Seconds(1.6f);
        // Back hides only Large, leaving the other two.
        Assert.Equal(new[] { "Home", "Gallery" }, Panels());

        // The unanimated paths follow the same hiding rule.
        Tap(scene.smallPicture.GetComponent<HideShowBehavior>().UnanimatedShowAndHide);
        Assert.Equal(new[] { "Home", "Gallery", "Large" }, Panels());
        Tap(scene.back.UnanimatedShowAndHide);
        Assert.Equal(new[] { "Home", "Gallery" }, Panels());
    }

    [Fact]
    public void FailSafeReshowsARequestedPanelStillInactiveAfterOneAndAHalfSeconds() {
        ShowGallery();
        Tap(scene.smallPicture.ShowLargeVersion);
        Player.Seconds(1);
        // One second after Large is requested, an unanimated back hides it.
        Tap(scene.back.UnanimatedShowAndHide);
        Assert.Equal(new[] { "Gallery" }, Panels());
        Player.Seconds(0.5f);
        // At 1.5 s the fail-safe finds the requested Large inactive and shows it again.
        Assert.Equal(new[] { "Gallery", "Large" }, Panels());
    }

    [Fact]
    public void HideSlidesEachAnchoredElementToItsMirrorFadesTheBackgroundAndDropsTheOthers() {
        Player.Seconds(1.2f);
        var elements = new[] { "menu", "title", "info", "caption", "logo" }.Select(Rect).ToArray();
        var background = Rect("background").GetComponent<Image>();
        Tap(scene.toGallery.ShowAndHide);
        var frames = new List<(Vector2[] positions, float alpha)>();
        // Records the five elements and the background alpha on each frame until the tracker
        // counts nothing hiding.
        while (scene.tracker.hiding > 0) {
            Player.Frame();
            frames.Add((elements.Select(element => element.anchoredPosition).ToArray(), background.color.a));
        }
        // Each element slides to the mirror of its shown place: the menu from 100 to -100, the
        // title from -50 to 50, info from -100 to 100 and the caption from 60 to -60.
        Assert.Equal(-100, frames.Min(frame => frame.positions[0].x));
        Assert.Equal(50, frames.Max(frame => frame.positions[1].y));
        Assert.Equal(100, frames.Max(frame => frame.positions[2].x));
        Assert.Equal(-60, frames.Min(frame => frame.positions[3].y));
        // The logo leaves through the bottom, reaching -1080 or lower, and the background fades to
        // 0.
        Assert.True(frames.Min(frame => frame.positions[4].y) <= -1080);
        Assert.True(frames.Min(frame => frame.alpha) <= 0);
    }

    [Fact]
    public void ShowBringsEachElementInFromItsSideAndFadesIn() {
        Player.Frame();
        var elements = new[] { "menu", "title", "info", "caption", "logo" }.Select(Rect).ToArray();
        var background = Rect("background").GetComponent<Image>();
        var started = elements.Select(element => element.anchoredPosition).ToArray();
        // On the first frame each element starts outside on its own side, and the background is
        // below 0.8.
        Assert.True(started[0].x < 0 && started[1].y > 0 && started[2].x > 0 && started[3].y < 0 && started[4].y > 200);
        Assert.True(background.color.a < 0.8f);
        Player.Seconds(1.2f);
        Assert.Equal(new[] { new Vector2(100, 0), new Vector2(0, -50), new Vector2(-100, 0), new Vector2(0, 60), new Vector2(0, 200) },
                     elements.Select(element => element.anchoredPosition));
        Assert.Equal(0.8f, background.color.a);

        Tap(scene.toGallery.ShowAndHide);
        Player.Frame();
        // Gallery's elements also come in from off screen: Picture0 from the left and Dot0 from
        // below.
        Assert.True(Rect("Picture0").anchoredPosition.x < 0);
        Assert.True(Rect("Dot0").anchoredPosition.y < 0);
    }

    [Fact]
    public void ReleaseRoundsHalvesUpKeepsTheSignAndClampsToTheRollLimits() {
        ShowGallery();
        // The x cases are in 400-unit steps: -600 is -1.5 steps and rounds away from zero to -800;
        // -500 is -1.25 steps and gives -400; 300 clamps to 0; (-1000, 500) clamps to (-800, 300).
        var cases = new List<(float x, float y, Vector2 landed)> {
            (-600, 0, new Vector2(-800, 0)), (-500, 0, new Vector2(-400, 0)), (300, 0, new Vector2(0, 0)), (-1000, 500, new Vector2(-800, 300)),
        };
        foreach (var (x, y, landed) in cases) {
            Tap(() => { scene.indicators.MoveToPictureX(x); scene.indicators.MoveToPictureY(y); });
            // Two seconds leave time for the snap to settle before the landing is checked.
            Player.Seconds(2);
            Assert.Equal(landed, scene.slide.target.anchoredPosition);
        }
    }
}
