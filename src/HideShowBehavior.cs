/*
 * Forwards its configured show and hide name lists and multi-context flag to the shared
 * ContextTracker, either animated or without animation.
 */
using UnityEngine;

public class HideShowBehavior : MonoBehaviour
{
    public string[] namesToHide;
    public string[] namesToShow;
    public bool IsMultiContext;

    public void ShowAndHide()
    {
        ContextTracker.contextTrackerSingleton.ShowAndHide(IsMultiContext, namesToShow, namesToHide);
    }

	public void UnanimatedShowAndHide()
	{
		ContextTracker.contextTrackerSingleton.UnanimatedShowAndHide(IsMultiContext, namesToShow, namesToHide);
	}
}
