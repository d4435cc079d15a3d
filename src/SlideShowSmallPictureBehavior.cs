/*
 * Opens the large version of a picture through the sibling HideShowBehavior, but only while the
 * DraggableSlideBehavior two levels up is not rolling vertically, so a tap during a scroll does
 * nothing.
 */
using UnityEngine;

public class SlideShowSmallPictureBehavior : MonoBehaviour
{
    private DraggableSlideBehavior parentSlide;
    private HideShowBehavior hideShowBehavior;
    // Use this for initialization
    void Start () {
        parentSlide = transform.parent.parent.GetComponent<DraggableSlideBehavior>();
        hideShowBehavior = GetComponent<HideShowBehavior>();
    }
	
    public void ShowLargeVersion()
    {
        if (!parentSlide.isRollingY)
        {
            hideShowBehavior.ShowAndHide();
        }
    }
}
