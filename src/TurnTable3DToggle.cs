/*
 * Switches between a 3D and a 2D view when a UI toggle changes, running the switch as a coroutine
 * that shows a loading widget and hides a canvas until it completes. When turning 3D on, it waits
 * for the AutoLoadFromPrefabBehavior on the 3D object to finish loading and create its instance
 * before hiding the 2D object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

public class TurnTable3DToggle : MonoBehaviour
{
    public Toggle toggle;
    public bool enable3D;
    public GameObject ThreeDObject;
    public GameObject TwoDObject;
    public GameObject CanvasToDeactivate;

    private bool previousStatus;
    public GameObject loadingWidget;

    public void UpdateEnable3D()
    {
        StartCoroutine(UpdateEnable3D(toggle.isOn));
    }

    private IEnumerator UpdateEnable3D(bool toggleValue)
    {
	    if (toggleValue)
	    {
		    // Pushes ContextTracker's lastClick a minute ahead while 3D loads; it is set to the
		    // current time once the switch ends.
		    ContextTracker.contextTrackerSingleton.lastClick = DateTime.Now + TimeSpan.FromMinutes(1);
	    }
	    

        loadingWidget.SetActive(true);
        CanvasToDeactivate.SetActive(false);

        enable3D = toggleValue;
        yield return new WaitForFixedUpdate();

        // previousStatus starts false, so turning the toggle off before it was ever on changes no
        // objects.
        if (previousStatus != enable3D)
        {
            previousStatus = enable3D;

            ThreeDObject.SetActive(enable3D);

            if (enable3D)
            {
                AutoLoadFromPrefabBehavior behavior = ThreeDObject.GetComponent<AutoLoadFromPrefabBehavior>();
                // Waits for the resource request to finish, then for the instance to exist, then
                // one more frame, before the 2D object is hidden.
                yield return new WaitUntil(() => behavior.resourceRequest != null && behavior.resourceRequest.isDone);
                yield return new WaitUntil(() => behavior.instance != null);
                yield return null;
            }

            TwoDObject.SetActive(!enable3D);

        }

        ContextTracker.contextTrackerSingleton.lastClick = DateTime.Now;
        loadingWidget.SetActive(false);
        CanvasToDeactivate.SetActive(true);
	    if (toggleValue)
	    {
		    ContextTracker.contextTrackerSingleton.lastClick = DateTime.Now;
	    }
	    
    }
}
