/*
 * Each frame, unless ContextTracker's hiding or showing value is at least one, moves this object
 * onto referenceTarget's screen position in targetCamera.
 */
using UnityEngine;

public class AlignWith3DTarget : MonoBehaviour {
  public Transform referenceTarget;
  public Camera targetCamera;

  private void Start() {}

  private void Update() {
    if (ContextTracker.contextTrackerSingleton.hiding < 1 && ContextTracker.contextTrackerSingleton.showing < 1) {

      Vector3 screenPos = targetCamera.WorldToScreenPoint(referenceTarget.position);
      // Screen depth is dropped; only pixel x and y are kept.
      this.transform.position = new Vector3(screenPos.x, screenPos.y, 0);
    }
  }
}
