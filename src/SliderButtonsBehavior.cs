/*
 * Highlights the indicator image matching the slide's current horizontal page and offers direct
 * jumps to a position. Focus is refreshed only while the slide is not rolling on X.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderButtonsBehavior : MonoBehaviour
{
    public Image[] images;
    public Sprite unfocusedImage;
    public Sprite focusedImage;
    public DraggableSlideBehavior draggableSlideBehavior;

    private RectTransform target;

    // Use this for initialization
    void Start ()
	{
	    target = draggableSlideBehavior.target;

	}
	
	// Update is called once per frame
	void Update ()
	{
        if (!draggableSlideBehavior.isRollingX)
	    {
	        for (int i = 0; i < images.Length; ++i)
	        {
	            var currentButton = images[i];
	            var distance = i * draggableSlideBehavior.roundingValueX;
	            // Exact equality holds only once the slide has snapped; e.g. with roundingValueX
	            // 100, image 2 is focused at x of 200 or -200.
	            if (Mathf.Abs(target.anchoredPosition.x) == distance)
	            {
	                currentButton.sprite = focusedImage;
	            }
	            else
	            {
	                currentButton.sprite = unfocusedImage;
	            }
	        }
	    }
	}

    public void MoveToPictureX(float x)
    {
        target.anchoredPosition = new Vector2(x, target.anchoredPosition.y );
    }

    public void MoveToPictureY(float y)
	{
		target.anchoredPosition = new Vector2(target.anchoredPosition.x, y);
	}
}
