/*
 * Turns touch gestures into a shared zoom level and pan offset that other components read through
 * the static zoomBehaviorSingleton, set in Start. A two-finger pinch raises or lowers zoomValue by
 * how far the fingers moved, clamped to 0..75. Any moving touch pans zoomX and zoomY, which are
 * limited to a range that grows with zoomValue, so at zero zoom the pan stays at the origin. Mouse
 * press and release times are also recorded.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZoomEventBehavior : MonoBehaviour
{
    public Texture2D screenShotToZoom;
    public Image image;

    public static ZoomEventBehavior zoomBehaviorSingleton;

    private float _zoomValue;
    public float zoomX;
    public float zoomY;
    public DateTime mouseDownTime;
    public DateTime mouseUpTime;

    public float speedModifier = 3f;

    // Use this for initialization
    void Start () {
        zoomBehaviorSingleton = this;
	}

	private void Awake()
	{
	}

	public float zoomValue
    {
        get => _zoomValue;
        set => _zoomValue = value;
    }

    // Update is called once per frame
    void Update () {
		if (Input.touchCount > 1 && Input.touches[Input.touchCount - 2].phase == TouchPhase.Moved && Input.touches[Input.touchCount - 1].phase == TouchPhase.Moved)
		{
            var firstTouch = Input.touches[Input.touchCount - 2];
            var secondTouch = Input.touches[Input.touchCount - 1];

            // Only opposite movement of the last two touches on an axis counts as a pinch; two
            // fingers moving the same way only pan.
            if (firstTouch.deltaPosition.y > 0 && secondTouch.deltaPosition.y < 0 || (firstTouch.deltaPosition.y < 0 && secondTouch.deltaPosition.y > 0) || (firstTouch.deltaPosition.x > 0 && secondTouch.deltaPosition.x < 0) || (firstTouch.deltaPosition.x < 0 && secondTouch.deltaPosition.x > 0))
            {

                var previousFirstPosition = firstTouch.position - firstTouch.deltaPosition;
                var previousSecondPosition = secondTouch.position - secondTouch.deltaPosition;

                var spacing = Mathf.Sqrt(Mathf.Pow(secondTouch.position.x - firstTouch.position.x, 2) +
                                          Mathf.Pow(secondTouch.position.y - firstTouch.position.y, 2));
                var previousSpacing =
                    Mathf.Sqrt(Mathf.Pow(previousSecondPosition.x - previousFirstPosition.x, 2) + Mathf.Pow(previousSecondPosition.y - previousFirstPosition.y, 2));
                // Current spacing is compared with the spacing one frame earlier, rebuilt by
                // subtracting each delta, to choose zooming in or out.
                var increment = spacing > previousSpacing;

                if (increment)
                {
                    // The step is the summed finger movement in inches times 10 and speedModifier;
                    // e.g. 40 pixels total at 160 dpi with speedModifier 3 adds 0.25 * 10 * 3 =
                    // 7.5.
                    zoomValue += (Mathf.Abs(firstTouch.deltaPosition.x) + Mathf.Abs(secondTouch.deltaPosition.x)) /
                                 Screen.dpi * 10 * speedModifier;
                    zoomValue += (Mathf.Abs(firstTouch.deltaPosition.y) + Mathf.Abs(secondTouch.deltaPosition.y)) /
                                 Screen.dpi * 10 * speedModifier;
                }
                else
                {
                    zoomValue -= (Mathf.Abs(firstTouch.deltaPosition.x) + Mathf.Abs(secondTouch.deltaPosition.x)) /
                                 Screen.dpi * 10 * speedModifier;
                    zoomValue -= (Mathf.Abs(firstTouch.deltaPosition.y) + Mathf.Abs(secondTouch.deltaPosition.y)) /
                                 Screen.dpi * 10 * speedModifier;
                }

                zoomValue = Mathf.Max(0f, zoomValue);
                zoomValue = Mathf.Min(75f, zoomValue);
            }
        }

		// Every moving touch pans, including both fingers of a pinch, on the same inch-based scale
		// as the zoom step.
		if (Input.touchCount > 0)
		{
			foreach (var touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Moved)
				{
					zoomX += touch.deltaPosition.x / Screen.dpi * 10 * speedModifier;
					zoomY += touch.deltaPosition.y / Screen.dpi * 10 * speedModifier;
				}
			}
		}


		// The pan range is 90% of zoomValue horizontally and 66% vertically; e.g. at zoomValue 50,
		// zoomX stays within -45..45 and zoomY within -33..33.
		var maxX = zoomValue * 0.9f;
        zoomX = Mathf.Max(maxX * -1, zoomX);
        zoomX = Mathf.Min(maxX, zoomX);

        var maxY = zoomValue * 0.66f;
        zoomY = Mathf.Max(maxY * -1, zoomY);
        zoomY = Mathf.Min(maxY, zoomY);

		if (Input.GetMouseButtonDown(0))
		{
			mouseDownTime = DateTime.Now;
		}

		if (Input.GetMouseButtonUp(0))
		{
			mouseUpTime = DateTime.Now;
		}
	}
}
