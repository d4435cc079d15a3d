using UnityEngine;
using Cinemachine;

public class CinemachineBrainDeactivator : MonoBehaviour {
  private CinemachineBrain cinemachineBrain;

  private float previousZoomValue;

  // Use this for initialization
  private void Start() {
    cinemachineBrain = GetComponent<CinemachineBrain>();
  }

  // Update is called once per frame
  private void Update() {

    var currentZoomValue = ZoomEventBehavior.zoomBehaviorSingleton.zoomValue;

    // The brain runs only while the newest touch is moving and the zoom holds still, so pinch zoom
    // and camera moves do not clash.
    cinemachineBrain.enabled =
        Input.touchCount > 0 &&
        Input.GetTouch(Input.touchCount - 1).phase == TouchPhase.Moved &&
        currentZoomValue == previousZoomValue;

    previousZoomValue = currentZoomValue;
  }
}
