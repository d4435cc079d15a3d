/*
 * Lets a user drag a UI RectTransform with one finger within drag limits and, on release, snaps it
 * to the nearest multiple of a per-axis step, clamped to roll limits. Update skips all work while
 * zoomed in or while the full-screen object is active. It then measures how far the target is from
 * the snap point roundedX/roundedY, and more than 10 units on an axis sets that axis's isRolling
 * flag, which SliderButtonsBehavior and SlideShowSmallPictureBehavior read. While rolling, the
 * target moves 200 units per second toward the snap point, and once both axes are within 10 units
 * it is placed exactly there.
 */
using UnityEngine;

public class DraggableSlideBehavior : MonoBehaviour
{
    public RectTransform target;

    public float roundingValueX;
    public float minRollX;
    public float maxRollX;
    public float minDragX;
    public float maxDragX;

    public float roundingValueY;
    public float minRollY;
    public float maxRollY;
    public float minDragY;
    public float maxDragY;

    public Transform topEdge;
    public Transform bottomEdge;

    public Transform moveableObjectTop;
    public Transform moveableObjectBottom;

    private float roundedX;
    private float roundedY;

    public float speedModifierX = 3f;
    public float speedModifierY = 3f;

    public bool isRollingX;
    public bool isRollingY;

    private void Awake()
    {
        
    }
    void Start()
    {
        if (topEdge != null && bottomEdge != null && moveableObjectTop != null && moveableObjectBottom != null)
        {
            // When all four markers are set, the vertical limit becomes how much taller the
            // picture is than the viewer; e.g. a picture 1500 units tall in a 1000 unit viewer
            // gives maxRollY and maxDragY of 500.
            var localDistanceToPictureBottom = Mathf.Abs(moveableObjectTop.localPosition.y - moveableObjectBottom.localPosition.y);
            var localDistanceToViewerBottom = Mathf.Abs(topEdge.localPosition.y - bottomEdge.localPosition.y);

            var offset = localDistanceToPictureBottom - localDistanceToViewerBottom;
            maxRollY = offset;
            maxDragY = offset;
        }
	}

	/// <summary>
	/// Moves the target to the origin on both axes but clears only the Y snap point; ResetXPosition
	/// does the same for X.
	/// </summary>
	public void ResetYPosition()
	{
		target.anchoredPosition = new Vector2(0, 0);
		roundedY = 0;
	}

	public void ResetXPosition()
	{
		target.anchoredPosition = new Vector2(0, 0);
		roundedX = 0;
	}

    // Update is called once per frame
    void Update()
    {
        if ((ZoomEventBehavior.zoomBehaviorSingleton != null && ZoomEventBehavior.zoomBehaviorSingleton.zoomValue > 0) || FullScreenActivatorBehavior.singleton.fullScreenGameObject.activeSelf)
        {
            return;
        }

        var distanceToX = Mathf.Abs(target.anchoredPosition.x - roundedX);
        var distanceToY = Mathf.Abs(target.anchoredPosition.y - roundedY);

        isRollingX = distanceToX > 10;
        isRollingY = distanceToY > 10;

        if (Input.touchCount > 0 && Input.touches[Input.touchCount - 1].phase == TouchPhase.Moved)
        {
            // Only the most recent touch drags, and its pixel delta is scaled by screen
            // resolution; e.g. 10 pixels on a 1000-wide screen with speedModifierX 3 moves 10 /
            // 1000 * 3 * 200 = 6 units, then the result is clamped to minDragX..maxDragX.
            var touch = Input.touches[Input.touchCount - 1];
            
            //calculate anchoredposition within the drag limits
            var newAnchoredX = Mathf.Min(Mathf.Max(target.anchoredPosition.x + (touch.deltaPosition.x / Screen.currentResolution.width) * speedModifierX * 200, minDragX), maxDragX);
            target.anchoredPosition = new Vector2(newAnchoredX, target.anchoredPosition.y);
            
            var newAnchoredY = Mathf.Min(Mathf.Max(target.anchoredPosition.y + (touch.deltaPosition.y / Screen.currentResolution.height) * speedModifierY * 200, minDragY), maxDragY);
            target.anchoredPosition = new Vector2(target.anchoredPosition.x, newAnchoredY);
            
        }
        else if (Input.GetMouseButton(0))
        {
        }
        else if (Input.GetMouseButtonUp(0) && (Input.touches.Length == 0 || Input.touches[Input.touchCount - 1].phase == TouchPhase.Ended || Input.touches[Input.touchCount - 1].phase == TouchPhase.Canceled))
        {
            //perform rounding for X
            var anchoredPositionXRelativeToZero = Mathf.Abs(target.anchoredPosition.x);
            // Rounds the distance from zero to the nearest multiple of roundingValueX, with halves
            // going up, then restores the sign and clamps to the roll limits; e.g. with a step of
            // 100, x = -260 gives lower 200 and halfway 250, so 300, then -300 before clamping.
            // The Y block below works the same way.
            var lowerMultiple = anchoredPositionXRelativeToZero - (anchoredPositionXRelativeToZero % roundingValueX);
            var halfwayPoint = lowerMultiple + (roundingValueX / 2f);
            var upperMultiple = lowerMultiple + roundingValueX;
            var roundedMagnitude = anchoredPositionXRelativeToZero < halfwayPoint ? lowerMultiple : upperMultiple;
            var sideMultiplier = target.anchoredPosition.x > 0 ? 1 : -1;
            roundedX = Mathf.Min(Mathf.Max(roundedMagnitude * sideMultiplier, minRollX), maxRollX);

            //perform rounding for Y
            var anchoredPositionYRelativeToZero = Mathf.Abs(target.anchoredPosition.y);
            var lowerMultipleY = anchoredPositionYRelativeToZero -
                                     (anchoredPositionYRelativeToZero % roundingValueY);
            var halfwayPointY = lowerMultipleY + (roundingValueY / 2f);
            var upperMultipleY = lowerMultipleY + roundingValueY;
            var roundedMagnitudeY = anchoredPositionYRelativeToZero < halfwayPointY
                ? lowerMultipleY
                : upperMultipleY;
            var sideMultiplierY = target.anchoredPosition.y > 0 ? 1 : -1;
            roundedY = Mathf.Min(Mathf.Max(roundedMagnitudeY * sideMultiplierY, minRollY), maxRollY);
        }
        else if (isRollingX || isRollingY)
        {
            if (isRollingX)
            {
                // Steps toward the snap point at 200 units per second until it is within 10 units,
                // after which the final branch sets it exactly.
                float direction = (target.anchoredPosition.x > roundedX ? -200 : 200);

                //Roll
                var rollDelta = Time.deltaTime * direction;
                target.anchoredPosition = new Vector2(target.anchoredPosition.x + rollDelta,
                    target.anchoredPosition.y);

            }
            if (isRollingY)
            {
                float direction = (target.anchoredPosition.y > roundedY ? -200 : 200);

                //Roll
                var rollDelta = Time.deltaTime * direction;
                target.anchoredPosition = new Vector2(target.anchoredPosition.x, target.anchoredPosition.y + rollDelta);

            }
        }
        else
        {
            target.anchoredPosition = new Vector2(roundedX, roundedY);
        }
    }
}
