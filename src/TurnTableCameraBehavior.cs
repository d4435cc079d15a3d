/*
 * Zooms a Cinemachine FreeLook camera by shrinking its three orbits in proportion to the shared
 * zoom value. Start records each orbit's height and radius as a baseline, and every frame while a
 * ZoomEventBehavior exists the orbits are recomputed from that baseline and floored at fixed
 * minimums.
 */
using Cinemachine;
using UnityEngine;

public class TurnTableCameraBehavior : MonoBehaviour
{
    public CinemachineFreeLook freeLook;
    private float top_height;
    private float top_radius;
    private float mid_height;
    private float mid_radius;
    private float lower_height;
    private float lower_radius;

    // Use this for initialization
    void Start ()
	{
	    // Orbits 0, 1 and 2 are the top, middle and lower rigs; values are read once, so each
	    // frame's zoom is computed from the starting setup rather than compounding.
	    top_height = freeLook.m_Orbits[0].m_Height;
	    top_radius = freeLook.m_Orbits[0].m_Radius;
	    mid_height = freeLook.m_Orbits[1].m_Height;
	    mid_radius = freeLook.m_Orbits[1].m_Radius;
	    lower_height = freeLook.m_Orbits[2].m_Height;
	    lower_radius = freeLook.m_Orbits[2].m_Radius;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(ZoomEventBehavior.zoomBehaviorSingleton != null)
        {
            // zoomValue acts as a percentage reduction: a top height of 1000 at zoomValue 40
            // becomes 1000 - 10 * 40 = 600.
            freeLook.m_Orbits[0].m_Height = top_height - top_height / 100 * ZoomEventBehavior.zoomBehaviorSingleton.zoomValue;
            freeLook.m_Orbits[0].m_Radius = top_radius - top_radius / 100 * ZoomEventBehavior.zoomBehaviorSingleton.zoomValue;
            freeLook.m_Orbits[1].m_Height = mid_height - mid_height / 100 * ZoomEventBehavior.zoomBehaviorSingleton.zoomValue;
            freeLook.m_Orbits[1].m_Radius = mid_radius - mid_radius / 100 * ZoomEventBehavior.zoomBehaviorSingleton.zoomValue;
            freeLook.m_Orbits[2].m_Height = lower_height - lower_height / 100 * ZoomEventBehavior.zoomBehaviorSingleton.zoomValue;
            freeLook.m_Orbits[2].m_Radius = lower_radius - lower_radius / 100 * ZoomEventBehavior.zoomBehaviorSingleton.zoomValue;

            // The minimums keep orbits from collapsing; e.g. that top height of 1000 at zoomValue
            // 75 would be 250 and is raised to 300.
            freeLook.m_Orbits[0].m_Height = Mathf.Max(300f, freeLook.m_Orbits[0].m_Height);
            freeLook.m_Orbits[0].m_Radius = Mathf.Max(1f, freeLook.m_Orbits[0].m_Radius);
            freeLook.m_Orbits[1].m_Height = Mathf.Max(150f, freeLook.m_Orbits[1].m_Height);
            freeLook.m_Orbits[1].m_Radius = Mathf.Max(150f, freeLook.m_Orbits[1].m_Radius);
            freeLook.m_Orbits[2].m_Height = Mathf.Max(50f, freeLook.m_Orbits[2].m_Height);
            freeLook.m_Orbits[2].m_Radius = Mathf.Max(250f, freeLook.m_Orbits[2].m_Radius);
        }
    }
}
