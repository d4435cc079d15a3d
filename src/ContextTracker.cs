/*
 * Switches groups of registered UI objects in and out with animation: hiding slides or fades each
 * canvas element away and then deactivates the object, and showing activates it and slides or
 * fades the elements back in. Each per-element coroutine raises a shared hiding or showing counter
 * while it moves and lowers it when done. It then waits for both counters to reach zero before
 * restoring its saved position or alpha, so the next show starts from the laid-out state.
 * ShowAndHide gates and drives these transitions, and UnanimatedShowAndHide makes the same switch
 * with plain SetActive calls.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Coroutines are started on this component, not on the animated objects, so they keep running
/// after those objects are deactivated and can still restore their layout afterwards.
/// </summary>
public class ContextTracker : MonoBehaviour {
    /// <summary>
    /// Registry of switchable objects keyed by GameObject name, filled in Awake. It is static, so
    /// every instance shares it, and nothing here clears it. Indexer lookups throw
    /// KeyNotFoundException for names that are not registered.
    /// </summary>
    public static Dictionary<string, GameObject> gameObjectListSingleton = new Dictionary<string, GameObject>();
    /// <summary>
    /// Receives the "show" trigger on each accepted ShowAndHide call.
    /// </summary>
    public Animator universalTrayAnimator;
    /// <summary>
    /// Inspector list copied into the registry in Awake; its order does not matter because every
    /// later access is by name.
    /// </summary>
    public List<GameObject> gameObjects;
    public List<string> gameObjectNames;
    /// <summary>
    /// Set by the last instance to run Awake; both entry points read the counters and the animator
    /// through it rather than through this.
    /// </summary>
    public static ContextTracker contextTrackerSingleton;
    /// <summary>
    /// Number of element coroutines still moving in a hide and in a show. They gate
    /// DelayedDeactivation, the restore step of every element coroutine, and both entry points,
    /// which refuse to start while either is above zero.
    /// </summary>
    public int hiding, showing;
    /// <summary>
    /// Names from the last accepted ShowAndHide call, read by ShowFailSafe 1.5 seconds later.
    /// </summary>
    string[] recentNamesToShow;

    public void Awake() {
        ContextTracker.contextTrackerSingleton = this;

        // Dictionary.Add throws ArgumentException on a repeated name, so every listed object needs
        // a unique name, and a second Awake that registers the same names into the static
        // dictionary throws as well.
        foreach (var obj in gameObjects) {
            gameObjectListSingleton.Add (obj.name, obj);
        }
    }

    /// <summary>
    /// Starts one HideAndDisable coroutine per CanvasRenderer under mainObject, then the coroutine
    /// that deactivates it. The order matters: each HideAndDisable raises hiding before its first
    /// yield, so the count is already above zero when DelayedDeactivation begins waiting.
    /// </summary>
    public void StartHideAndDisable(GameObject mainObject) {
        var canvasRenderers = mainObject.GetComponentsInChildren<CanvasRenderer>();
        // An object that is not active in the hierarchy gets no animation; it is deactivated as
        // soon as no other hide element is still moving.
        if (mainObject.activeInHierarchy) {
            foreach (var canvasRenderer in canvasRenderers) {
                StartCoroutine(HideAndDisable(canvasRenderer));
            }
        }
        StartCoroutine(DelayedDeactivation(mainObject));
    }

    /// <summary>
    /// Waits for every element still moving in any hide, not only this object's, then deactivates
    /// the object and calls UnloadPrefab on it.
    /// </summary>
    IEnumerator DelayedDeactivation(GameObject mainObject) {
        yield return new WaitWhile(() => hiding > 0);
        mainObject.SetActive(false);
        var autoLoadFromPrefabBehavior = mainObject.GetComponent<AutoLoadFromPrefabBehavior>();
        if (autoLoadFromPrefabBehavior != null) {
            autoLoadFromPrefabBehavior.UnloadPrefab();
        }
        yield break;
    }

    /// <summary>
    /// Moves one canvas element out of view according to its anchors. Left-edge and right-edge
    /// elements mirror their x across the anchor, top and bottom-center elements mirror their y,
    /// four named elements fade to transparent, and anything else slides below the screen. The
    /// first matching branch wins, so a top-left anchor takes the top branch, because the left
    /// branch needs a y anchor of 0 or 0.5.
    /// </summary>
    IEnumerator HideAndDisable(CanvasRenderer canvasRenderer) {
        hiding++;
        float speedModifier = 2f;
        var rectTransform = canvasRenderer.GetComponent<RectTransform>();
        // Renderers without an Image or Text count only for this instant and end after the wait,
        // leaving the element untouched.
        if ((canvasRenderer.GetComponent<Image>() == null) && (canvasRenderer.GetComponent<Text>() == null)) {
            hiding--;
            yield return new WaitWhile(() => hiding > 0 || showing > 0);
            yield break;
        }
        // Left-edge anchor: x goes from its saved value to its negation. The loop runs only while
        // x exceeds the target, so it animates when the saved x is positive. A zero x skips the
        // loop, which also keeps the zero distance out of the division below.
        if (rectTransform.anchorMin.x == 0f && rectTransform.anchorMax.x == 0f &&
            (rectTransform.anchorMin.y == 0f || rectTransform.anchorMin.y == 0.5f) &&
            (rectTransform.anchorMax.y == 0f || rectTransform.anchorMax.y == 0.5f)) {
            var originalLocation = rectTransform.anchoredPosition.x;
            var targetLocation = originalLocation * -1f;

            var currentLocation = originalLocation;
            var changePerFrame = originalLocation * speedModifier;
            var smoothingSpeed = 2f;
            var originalDistanceToCover = Mathf.Abs(targetLocation - originalLocation);

            while (currentLocation > targetLocation) {
                var currentDistanceToCover = Mathf.Abs(currentLocation - targetLocation);
                // The factor climbs from 0.5 at the start to 8 at the target, so the element
                // accelerates as it leaves. Example: x = 100 gives target -100, distance 200 and
                // base speed 200; the first step moves 100 units per second, and at the midpoint
                // the factor is 4, giving 800.
                smoothingSpeed = (8 - (8 * currentDistanceToCover / originalDistanceToCover));
                smoothingSpeed = Mathf.Max(.5f, smoothingSpeed);
                currentLocation -= Time.deltaTime * changePerFrame * smoothingSpeed;

                // Clamping stops the last step from overshooting, so the loop ends exactly on the
                // target.
                if (currentLocation < targetLocation) {
                    currentLocation = targetLocation;
                }
                rectTransform.anchoredPosition = new Vector2(currentLocation, rectTransform.anchoredPosition.y);
                yield return new WaitForEndOfFrame();
            }

            // The counter drops as soon as this element stops moving, but the saved x is put back
            // only once no element in any hide or show is still moving.
            hiding--;
            yield return new WaitWhile(() => hiding > 0 || showing > 0);

            // Unity's overloaded equality treats a destroyed component as null, so an element
            // destroyed during the wait is skipped rather than throwing.
            if (rectTransform != null) {
                rectTransform.anchoredPosition = new Vector2(originalLocation, rectTransform.anchoredPosition.y);
            }
            yield break;
        }
        // Top anchor at any x: y goes to its negation, and the loop runs while y is below the
        // target, so it animates when the saved y is negative. Example: y = -60 gives target 60
        // and base speed -120; subtracting that negative step raises y toward 60.
        if (rectTransform.anchorMin.y == 1f && rectTransform.anchorMax.y == 1f) {
            var originalLocation = rectTransform.anchoredPosition.y;
            var targetLocation = originalLocation * -1f;

            var currentLocation = originalLocation;
            var changePerFrame = originalLocation * speedModifier;
            var smoothingSpeed = 2f;
            var originalDistanceToCover = Mathf.Abs(targetLocation - originalLocation);

            while (currentLocation < targetLocation) {
                var currentDistanceToCover = Mathf.Abs(currentLocation - targetLocation);
                smoothingSpeed = (8 - (8 * currentDistanceToCover / originalDistanceToCover));
                smoothingSpeed = Mathf.Max(.5f, smoothingSpeed);
                currentLocation -= Time.deltaTime * changePerFrame * smoothingSpeed;

                if (currentLocation > targetLocation) {
                    currentLocation = targetLocation;
                }
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, currentLocation);
                yield return new WaitForEndOfFrame();
            }

            hiding--;
            yield return new WaitWhile(() => hiding > 0 || showing > 0);

            if (rectTransform != null) {
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, originalLocation);
            }
            yield break;
        }
        // Right-edge anchor: like the top branch but along x, animating when the saved x is
        // negative and ending at the mirrored position on the other side of the anchor.
        if (rectTransform.anchorMin.x == 1f && rectTransform.anchorMax.x == 1f &&
            (rectTransform.anchorMin.y == 0f || rectTransform.anchorMin.y == 0.5f) &&
            (rectTransform.anchorMax.y == 0f || rectTransform.anchorMax.y == 0.5f)) {
            var originalLocation = rectTransform.anchoredPosition.x;
            var targetLocation = originalLocation * -1f;

            var currentLocation = originalLocation;
            var changePerFrame = originalLocation * speedModifier;
            var smoothingSpeed = 2f;
            var originalDistanceToCover = Mathf.Abs(targetLocation - originalLocation);

            while (currentLocation < targetLocation) {
                var currentDistanceToCover = Mathf.Abs(currentLocation - targetLocation);
                smoothingSpeed = (8 - (8 * currentDistanceToCover / originalDistanceToCover));
                smoothingSpeed = Mathf.Max(.5f, smoothingSpeed);
                currentLocation -= Time.deltaTime * changePerFrame * smoothingSpeed;

                if (currentLocation > targetLocation) {
                    currentLocation = targetLocation;
                }
                rectTransform.anchoredPosition = new Vector2(currentLocation, rectTransform.anchoredPosition.y);
                yield return new WaitForEndOfFrame();
            }

            hiding--;
            yield return new WaitWhile(() => hiding > 0 || showing > 0);

            if (rectTransform != null) {
                rectTransform.anchoredPosition = new Vector2(originalLocation, rectTransform.anchoredPosition.y);
            }
            yield break;
        }
        // Bottom-center anchor: like the left branch but along y, animating when the saved y is
        // positive and ending at the mirrored position below the anchor.
        if (rectTransform.anchorMin.x == 0.5f && rectTransform.anchorMax.x == 0.5f &&
            rectTransform.anchorMin.y == 0f && rectTransform.anchorMax.y == 0f) {
            var originalLocation = rectTransform.anchoredPosition.y;
            var targetLocation = originalLocation * -1f;

            var currentLocation = originalLocation;
            var changePerFrame = originalLocation * speedModifier;
            var smoothingSpeed = 2f;
            var originalDistanceToCover = Mathf.Abs(targetLocation - originalLocation);

            while (currentLocation > targetLocation) {
                var currentDistanceToCover = Mathf.Abs(currentLocation - targetLocation);
                smoothingSpeed = (8 - (8 * currentDistanceToCover / originalDistanceToCover));
                smoothingSpeed = Mathf.Max(.5f, smoothingSpeed);
                currentLocation -= Time.deltaTime * changePerFrame * smoothingSpeed;

                if (currentLocation < targetLocation) {
                    currentLocation = targetLocation;
                }
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, currentLocation);
                yield return new WaitForEndOfFrame();
            }

            hiding--;
            yield return new WaitWhile(() => hiding > 0 || showing > 0);

            if (rectTransform != null) {
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, originalLocation);
            }
            yield break;
        }
        // Elements with these exact names fade instead of moving, but only when none of the anchor
        // branches above matched first.
        var elementName = rectTransform.gameObject.name;
        if (elementName == "background" ||
            elementName == "Panel" ||
            elementName == "gray" ||
            elementName == "mask") {

            var image = rectTransform.GetComponent<Image>();
            var originalAlpha = image.color.a;

            var currentAlpha = originalAlpha;
            // Alpha falls at twice its starting value per second, so a fade takes about half a
            // second. Example: alpha 0.8 drops by 1.6 per second. A zero alpha skips the loop, so
            // the zero rate never leaves it running.
            var changePerFrame = (originalAlpha > 0f) ? originalAlpha * speedModifier : 0f;

            while (currentAlpha > 0f) {
                currentAlpha -= Time.deltaTime * changePerFrame;

                image.color = new Color(image.color.r, image.color.g, image.color.b, currentAlpha);


                yield return new WaitForEndOfFrame();
            }

            hiding--;
            yield return new WaitWhile(() => hiding > 0 || showing > 0);

            if (image != null) {
                image.color = new Color(image.color.r, image.color.g, image.color.b, originalAlpha);
            }
        } else {
            // The hide fallback always uses direction 2: it slides along y toward minus the
            // display height from Screen.currentResolution, whichever side the element sits on.
            var direction = 2;
            var originalLocation = (direction == 0 || direction == 2) ? rectTransform.anchoredPosition.y : rectTransform.anchoredPosition.x;
            var targetLocation = (direction == 0 || direction == 2 ? Screen.currentResolution.height : Screen.currentResolution.width) * (direction < 2 ? 1 : -1);

            var currentLocation = originalLocation;
            // The base speed is twice the whole distance, and the factor rises from 1 to 8.
            // Example: y = 0 on a 1080-pixel-high display gives target -1080 and base speed 2160,
            // so the first step moves 2160 units per second.
            var changePerFrame = Mathf.Abs(originalLocation - targetLocation) * speedModifier;
            var smoothingSpeed = 4f;
            var originalDistanceToCover = Mathf.Abs(targetLocation - originalLocation);

            while (currentLocation > targetLocation) {
                var currentDistanceToCover = Mathf.Abs(currentLocation - targetLocation);
                smoothingSpeed = (8 - (8 * currentDistanceToCover / originalDistanceToCover));
                smoothingSpeed = Mathf.Max(1f, smoothingSpeed);
                currentLocation -= Time.deltaTime * changePerFrame * smoothingSpeed;
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, currentLocation);
                yield return new WaitForEndOfFrame();
            }

            hiding--;
            yield return new WaitWhile(() => hiding > 0 || showing > 0);

            // The restore uses the same axis as the slide, so y is what gets put back.
            if (rectTransform != null) {
                rectTransform.anchoredPosition = (direction == 0 || direction == 2) ? new Vector2(rectTransform.anchoredPosition.x, originalLocation) : new Vector2(originalLocation, rectTransform.anchoredPosition.y);
            }

        }
    }

    /// <summary>
    /// Calls LoadPrefab before activation and before the renderers are collected, so any renderers
    /// it places under the object are animated too. Then starts one EnableAndShow coroutine per
    /// renderer.
    /// </summary>
    public void StartEnableAndShow(GameObject mainObject) {
        var autoLoadFromPrefabBehavior = mainObject.GetComponent<AutoLoadFromPrefabBehavior>();
        if (autoLoadFromPrefabBehavior != null) {
            autoLoadFromPrefabBehavior.LoadPrefab();
        }

        mainObject.SetActive(true);

        // Every object except these two named clones is moved in world space by another 1000 on x
        // and y each time it is shown, using the shared static offsets.
        if (mainObject.name != "TurnTableObjects(Clone)" && 
            mainObject.name != "Batulao(Clone)") {
                
            // Each counter resets to 0 once it is above 200000, before the prefix addition below.
            // Positions therefore run 1000, 2000 and so on up to 201000, then wrap to 1000; z is
            // kept.
            refreshRelocationX = refreshRelocationX > 200000f ? 0 : refreshRelocationX;
            refreshRelocationY = refreshRelocationY > 200000f ? 0 : refreshRelocationY;
            mainObject.transform.position = new Vector3(refreshRelocationX += 1000, refreshRelocationY += 1000, mainObject.transform.position.z);
            Debug.Log($"refReloX: {refreshRelocationX} refReloY: {refreshRelocationY}");
        }

        var canvasRenderers = mainObject.GetComponentsInChildren<CanvasRenderer>();

        // If a parent is inactive, the object is still activated, but its elements are left where
        // they are.
        if (mainObject.activeInHierarchy) {
            foreach (var canvasRenderer in canvasRenderers) {
                StartCoroutine(EnableAndShow(canvasRenderer));
            }
        }
    }

    /// <summary>
    /// After 1.5 seconds, reactivates and reloads any object from the last accepted show list that
    /// is inactive itself or has an inactive parent. The names are read from the field when the
    /// delay ends, so a newer accepted call within those 1.5 seconds replaces the list this run
    /// checks.
    /// </summary>
    IEnumerator ShowFailSafe() {
        yield return new WaitForSeconds(1.5f);
        

        foreach (var nameToShow in recentNamesToShow) {
            var obj = gameObjectListSingleton[nameToShow];
            if (!obj.activeInHierarchy || !obj.activeSelf) {
                Debug.Log($"attempting to reactivate: {nameToShow}");
                obj.SetActive(true);
                var autoLoadFromPrefabBehavior = obj.GetComponent<AutoLoadFromPrefabBehavior>();
                if (autoLoadFromPrefabBehavior != null) {
                    autoLoadFromPrefabBehavior.LoadPrefab();
                }
            }

        }
    }

    IEnumerator HideFailSafe() {
        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// Shared by all instances; they accumulate the world offsets applied in StartEnableAndShow.
    /// </summary>
    private static float refreshRelocationX = 0;
    private static float refreshRelocationY = 0;

    /// <summary>
    /// Time of the last accepted ShowAndHide call, in local clock time. Its default value is far in
    /// the past, which lets the first call through.
    /// </summary>
    public System.DateTime lastClick;

    /// <summary>
    /// Accepts a switch only when at least 0.25 seconds have passed since the last accepted one,
    /// the pointer went down no more than 0.2 seconds ago according to ZoomEventBehavior, and no
    /// hide or show element is still moving. Otherwise it returns silently, so a press held longer
    /// than 0.2 seconds never switches.
    /// </summary>
    public void ShowAndHide(bool IsMultiContext, string[] namesToShow, string[] namesToHide) {
        if (System.DateTime.Now - lastClick < System.TimeSpan.FromSeconds(0.25)) {
            return;
        }
        System.TimeSpan mouseDownTimeSpan = System.DateTime.Now - ZoomEventBehavior.zoomBehaviorSingleton.mouseDownTime;
        if (mouseDownTimeSpan > System.TimeSpan.FromSeconds(0.2)) {
            return;
        }
        if (ContextTracker.contextTrackerSingleton.hiding > 0 || ContextTracker.contextTrackerSingleton.showing > 0) {
            return;
        }
        lastClick = System.DateTime.Now;


        // The list and the fail-safe are set before any hide or show starts, and zoomValue is
        // reset to 0 on every accepted call.
        recentNamesToShow = namesToShow;
        StartCoroutine(ShowFailSafe());
        ContextTracker.contextTrackerSingleton.universalTrayAnimator.SetTrigger("show");
        ZoomEventBehavior.zoomBehaviorSingleton.zoomValue = 0f;
        // Single-context mode hides every registered object whose name is not in namesToShow,
        // active or not. For an object that is already inactive, StartHideAndDisable skips the
        // animation but still deactivates it and unloads its prefab after the wait.
        if (!IsMultiContext) {
            foreach (var kvp in gameObjectListSingleton) {
                if (!namesToShow.Contains(kvp.Value.name))
                    ContextTracker.contextTrackerSingleton.StartHideAndDisable(kvp.Value);
            }
        }
        // Explicit hides act only on objects that are active themselves; an unregistered name
        // throws KeyNotFoundException from the indexer.
        if (namesToHide != null && namesToHide.Length > 0) {
            foreach (var nameToHide in namesToHide) {
                var objToHide = gameObjectListSingleton[nameToHide];
                if (objToHide.activeSelf)
                    ContextTracker.contextTrackerSingleton.StartHideAndDisable(objToHide);
            }
        }
        // Runs after the hides are started and before the shows. Resources.UnloadUnusedAssets
        // returns an AsyncOperation, which is not awaited here.
        Resources.UnloadUnusedAssets();

        // Objects that are already active are left alone, so one listed in both namesToHide and
        // namesToShow is animated out, not back in.
        if (namesToShow != null && namesToShow.Length > 0) {
            foreach (var nameToShow in namesToShow) {
                // The log names an entry that is absent from the registry just before the indexer
                // below throws for it.
                if (!gameObjectListSingleton.ContainsKey(nameToShow)) {
                    Debug.Log($"missing: {nameToShow}");
                }
                var objToShow = gameObjectListSingleton[nameToShow];
                if (!objToShow.activeSelf)
                    ContextTracker.contextTrackerSingleton.StartEnableAndShow(objToShow);
            }
        }
        Debug.Log($"ismulticontext: {IsMultiContext}, namesToShow: {namesToShow?.Length ?? 0}, namesToHide: {namesToHide?.Length ?? 0}");
    }

    /// <summary>
    /// Same switch with no animation, tray trigger, fail-safe, debounce or prefab loading: objects
    /// are turned on and off directly, under the same mouse-down and busy checks as ShowAndHide.
    /// </summary>
    public void UnanimatedShowAndHide(bool IsMultiContext, string[] namesToShow, string[] namesToHide) {
        System.TimeSpan mouseDownTimeSpan = System.DateTime.Now - ZoomEventBehavior.zoomBehaviorSingleton.mouseDownTime;
        if (mouseDownTimeSpan > System.TimeSpan.FromSeconds(0.2)) {
            return;
        }
        if (ContextTracker.contextTrackerSingleton.hiding > 0 || ContextTracker.contextTrackerSingleton.showing > 0) {
            return;
        }

        if (!IsMultiContext) {
            foreach (var kvp in gameObjectListSingleton) {
                if (!namesToShow.Contains(kvp.Value.name))
                    kvp.Value.SetActive(false);
            }
        }
        // Hides here look names up with GameObject.Find, which returns only active objects.
        // Inactive or unknown names are therefore passed over instead of throwing, unlike the
        // dictionary lookups used for shows.
        if (namesToHide != null && namesToHide.Length > 0) {
            foreach (var nameToHide in namesToHide) {
                GameObject objToHide = GameObject.Find(nameToHide);
                if (objToHide != null && objToHide.activeSelf)
                    objToHide.SetActive(false);
            }
        }
        if (namesToShow != null && namesToShow.Length > 0) {
            foreach (var nameToShow in namesToShow) {
                var objToShow = gameObjectListSingleton[nameToShow];
                if (!objToShow.activeSelf)
                    objToShow.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Mirror of HideAndDisable: it checks the same anchor cases in the same order, places the
    /// element at the mirrored off position and moves it back to its saved place, slowing down as
    /// it arrives instead of speeding up.
    /// </summary>
    IEnumerator EnableAndShow(CanvasRenderer canvasRenderer) {
        showing++;
        float speedModifier = 2f;
        var rectTransform = canvasRenderer.GetComponent<RectTransform>();
        if ((canvasRenderer.GetComponent<Image>() == null) && (canvasRenderer.GetComponent<Text>() == null)) {
            showing--;
            yield return new WaitWhile(() => hiding > 0 || showing > 0);
            yield break;
        }
        // Left-edge anchor: starts at -x and rises to x, running when the saved x is positive. The
        // factor falls from 8 to a floor of 0.4. Example: x = 100 starts at -100 with base speed
        // 200, so the first step moves 1600 units per second and the last ones 80.
        if (rectTransform.anchorMin.x == 0f && rectTransform.anchorMax.x == 0f &&
            (rectTransform.anchorMin.y == 0f || rectTransform.anchorMin.y == 0.5f) &&
            (rectTransform.anchorMax.y == 0f || rectTransform.anchorMax.y == 0.5f)) {
            var originalLocation = rectTransform.anchoredPosition.x;
            var targetLocation = originalLocation * -1f;

            var currentLocation = targetLocation;
            var changePerFrame = originalLocation * speedModifier;
            var smoothingSpeed = 2f;
            var originalDistanceToCover = Mathf.Abs(targetLocation - originalLocation);

            while (currentLocation < originalLocation) {
                var currentDistanceToCover = Mathf.Abs(currentLocation - originalLocation);
                smoothingSpeed = (8 * currentDistanceToCover / originalDistanceToCover);
                smoothingSpeed = Mathf.Max(.4f, smoothingSpeed);

                currentLocation += Time.deltaTime * changePerFrame * smoothingSpeed;

                if (currentLocation > originalLocation) {
                    currentLocation = originalLocation;
                }
                rectTransform.anchoredPosition = new Vector2(currentLocation, rectTransform.anchoredPosition.y);
                yield return new WaitForEndOfFrame();
            }

            showing--;
            yield return new WaitWhile(() => hiding > 0 || showing > 0);

            if (rectTransform != null) {
                rectTransform.anchoredPosition = new Vector2(originalLocation, rectTransform.anchoredPosition.y);
            }
            yield break;
        }
        // Top anchor: starts at -y and falls back to y, running when the saved y is negative. With
        // y = -60 it starts at 60, and the negative base speed of -120 lowers it.
        if (rectTransform.anchorMin.y == 1f && rectTransform.anchorMax.y == 1f) {
            var originalLocation = rectTransform.anchoredPosition.y;
            var targetLocation = originalLocation * -1f;

            var currentLocation = targetLocation;
            var changePerFrame = originalLocation * speedModifier;
            var smoothingSpeed = 2f;
            var originalDistanceToCover = Mathf.Abs(targetLocation - originalLocation);

            while (currentLocation > originalLocation) {
                var currentDistanceToCover = Mathf.Abs(currentLocation - originalLocation);
                smoothingSpeed = (8 * currentDistanceToCover / originalDistanceToCover);
                smoothingSpeed = Mathf.Max(.4f, smoothingSpeed);
                currentLocation += Time.deltaTime * changePerFrame * smoothingSpeed;

                if (currentLocation < originalLocation) {
                    currentLocation = originalLocation;
                }
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, currentLocation);
                yield return new WaitForEndOfFrame();
            }

            showing--;
            yield return new WaitWhile(() => hiding > 0 || showing > 0);

            if (rectTransform != null) {
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, originalLocation);
            }
            yield break;
        }
        // Right-edge anchor: starts at -x and falls back to x, running when the saved x is
        // negative.
        if (rectTransform.anchorMin.x == 1f && rectTransform.anchorMax.x == 1f &&
            (rectTransform.anchorMin.y == 0f || rectTransform.anchorMin.y == 0.5f) &&
            (rectTransform.anchorMax.y == 0f || rectTransform.anchorMax.y == 0.5f)) {
            var originalLocation = rectTransform.anchoredPosition.x;
            var targetLocation = originalLocation * -1f;

            var currentLocation = targetLocation;
            var changePerFrame = originalLocation * speedModifier;
            var smoothingSpeed = 2f;
            var originalDistanceToCover = Mathf.Abs(targetLocation - originalLocation);

            while (currentLocation > originalLocation) {
                var currentDistanceToCover = Mathf.Abs(currentLocation - originalLocation);
                smoothingSpeed = (8 * currentDistanceToCover / originalDistanceToCover);
                smoothingSpeed = Mathf.Max(.4f, smoothingSpeed);

                currentLocation += Time.deltaTime * changePerFrame * smoothingSpeed;

                if (currentLocation < originalLocation) {
                    currentLocation = originalLocation;
                }
                rectTransform.anchoredPosition = new Vector2(currentLocation, rectTransform.anchoredPosition.y);
                yield return new WaitForEndOfFrame();
            }

            showing--;
            yield return new WaitWhile(() => hiding > 0 || showing > 0);

            if (rectTransform != null) {
                rectTransform.anchoredPosition = new Vector2(originalLocation, rectTransform.anchoredPosition.y);
            }
            yield break;
        }
        // Bottom-center anchor: starts at -y and rises to y, running when the saved y is positive.
        if (rectTransform.anchorMin.x == 0.5f && rectTransform.anchorMax.x == 0.5f &&
            rectTransform.anchorMin.y == 0f && rectTransform.anchorMax.y == 0f) {
            var originalLocation = rectTransform.anchoredPosition.y;
            var targetLocation = originalLocation * -1f;

            var currentLocation = targetLocation;
            var changePerFrame = originalLocation * speedModifier;
            var smoothingSpeed = 2f;
            var originalDistanceToCover = Mathf.Abs(targetLocation - originalLocation);

            while (currentLocation < originalLocation) {
                var currentDistanceToCover = Mathf.Abs(currentLocation - originalLocation);
                smoothingSpeed = (8 * currentDistanceToCover / originalDistanceToCover);
                smoothingSpeed = Mathf.Max(.4f, smoothingSpeed);
                currentLocation += Time.deltaTime * changePerFrame * smoothingSpeed;

                if (currentLocation > originalLocation) {
                    currentLocation = originalLocation;
                }
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, currentLocation);
                yield return new WaitForEndOfFrame();
            }

            showing--;
            yield return new WaitWhile(() => hiding > 0 || showing > 0);

            if (rectTransform != null) {
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, originalLocation);
            }
            yield break;
        }
        // Named elements fade from transparent up to their saved alpha at twice that alpha per
        // second, about half a second; a saved alpha of 0 skips the loop. The last step can pass
        // the saved alpha, and the restore after the wait sets it exactly.
        var elementName = rectTransform.gameObject.name;
        if (elementName == "background" ||
            elementName == "Panel" ||
            elementName == "gray" ||
            elementName == "mask") {
            var image = rectTransform.GetComponent<Image>();
            var originalAlpha = image.color.a;

            var currentAlpha = 0f;
            var changePerFrame = (originalAlpha > 0f) ? originalAlpha * speedModifier : 0f;

            while (currentAlpha < originalAlpha) {
                currentAlpha += Time.deltaTime * changePerFrame;

                image.color = new Color(image.color.r, image.color.g, image.color.b, currentAlpha);


                yield return new WaitForEndOfFrame();
            }

            showing--;
            yield return new WaitWhile(() => hiding > 0 || showing > 0);

            if (image != null) {
                image.color = new Color(image.color.r, image.color.g, image.color.b, originalAlpha);
            }
        } else {
            var realX = rectTransform.anchoredPosition.x;
            var absX = Mathf.Abs(realX);
            var realY = rectTransform.anchoredPosition.y;
            var absY = Mathf.Abs(realY);
            // Picks the slide-in side from the dominant axis of the position: 0 moves in along y
            // from above, 2 from below, 1 along x from the right, 3 from the left. When x equals y the
            // value is 4, which matches no case, so the element does not move and is only restored
            // after the wait.
            var direction = realX != realY ? absX > absY ? realX > 0 ? 1 : 3 : realY > 0 ? 0 : 2 : 4;
            if (rectTransform.parent.name == "draggableContainer") {
                direction = 3; //fixes letting go associated animations jumping in and out of place in contextual bottom tray from the right
            }

            var originalLocation = direction == 0 || direction == 2 ? rectTransform.anchoredPosition.y : rectTransform.anchoredPosition.x;
            // The start point is the display width or height from Screen.currentResolution,
            // positive for directions 0 and 1 and negative for 2 and 3. Example: position (300,
            // -50) gives direction 1, a start x of 1920 on a 1920-wide display, distance 1620 and
            // base speed 3240.
            var targetLocation = (direction == 0 || direction == 2 ? Screen.currentResolution.height : Screen.currentResolution.width) * (direction < 2 ? 1 : -1);

            float currentLocation = targetLocation;
            var changePerFrame = Mathf.Abs(originalLocation - targetLocation) * speedModifier;
            var smoothingSpeed = 2f;
            var originalDistanceToCover = Mathf.Abs(targetLocation - originalLocation);
            // Each case moves toward the saved value and clamps the last step. The factor falls
            // from 6 at the start to a floor of 0.1, so the element eases in; with the example
            // above, the first step moves 19440 units per second.
            switch (direction) {
                case 0:
                    while (currentLocation > originalLocation) {
                        var currentDistanceToCover = Mathf.Abs(currentLocation - originalLocation);
                        smoothingSpeed = (6 * currentDistanceToCover / originalDistanceToCover);
                        smoothingSpeed = Mathf.Max(.1f, smoothingSpeed);
                        currentLocation -= Time.deltaTime * changePerFrame * smoothingSpeed;
                        if (currentLocation < originalLocation) {
                            currentLocation = originalLocation;
                        }

                        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, currentLocation);
                        yield return new WaitForEndOfFrame();
                    }
                    break;
                case 1:
                    while (currentLocation > originalLocation) {
                        var currentDistanceToCover = Mathf.Abs(currentLocation - originalLocation);
                        smoothingSpeed = (6 * currentDistanceToCover / originalDistanceToCover);
                        smoothingSpeed = Mathf.Max(.1f, smoothingSpeed);
                        currentLocation -= Time.deltaTime * changePerFrame * smoothingSpeed;
                        if (currentLocation < originalLocation) {
                            currentLocation = originalLocation;
                        }

                        rectTransform.anchoredPosition = new Vector2(currentLocation, rectTransform.anchoredPosition.y);
                        yield return new WaitForEndOfFrame();
                    }
                    break;
                case 2:
                    while (currentLocation < originalLocation) {
                        var currentDistanceToCover = Mathf.Abs(currentLocation - originalLocation);
                        smoothingSpeed = (6 * currentDistanceToCover / originalDistanceToCover);
                        smoothingSpeed = Mathf.Max(.1f, smoothingSpeed);
                        currentLocation += Time.deltaTime * changePerFrame * smoothingSpeed;
                        if (currentLocation > originalLocation) {
                            currentLocation = originalLocation;
                        }

                        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, currentLocation);
                        yield return new WaitForEndOfFrame();
                    }
                    break;
                case 3:
                    while (currentLocation < originalLocation) {
                        var currentDistanceToCover = Mathf.Abs(currentLocation - originalLocation);
                        smoothingSpeed = (6 * currentDistanceToCover / originalDistanceToCover);
                        smoothingSpeed = Mathf.Max(.1f, smoothingSpeed);
                        currentLocation += Time.deltaTime * changePerFrame * smoothingSpeed;
                        if (currentLocation > originalLocation) {
                            currentLocation = originalLocation;
                        }
                        rectTransform.anchoredPosition = new Vector2(currentLocation, rectTransform.anchoredPosition.y);
                        yield return new WaitForEndOfFrame();
                    }
                    break;
            }

            // As in every branch, the counter drops once motion ends, and the saved coordinate on
            // the slide axis is reapplied only when nothing is moving.
            showing--;
            yield return new WaitWhile(() => hiding > 0 || showing > 0);
            if (rectTransform != null) {
                rectTransform.anchoredPosition = (direction == 0 || direction == 2) ? new Vector2(rectTransform.anchoredPosition.x, originalLocation) : new Vector2(originalLocation, rectTransform.anchoredPosition.y);
            }
        }
    }
}
