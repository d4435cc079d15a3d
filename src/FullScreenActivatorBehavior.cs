using UnityEngine;

/// <summary>
/// Holds the full-screen view, with its child "Canvas" holding the Image "PhotoFullScreenPicture".
/// FullScreenInvokerBehavior opens it and DraggableSlideBehavior holds still while it is open.
/// </summary>
public class FullScreenActivatorBehavior : MonoBehaviour {
  public static FullScreenActivatorBehavior singleton;
  public GameObject fullScreenGameObject;

  private void Awake() {
    singleton = this;
  }
}
