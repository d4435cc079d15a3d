/*
 * Opens the full-screen photo view with this object's Image sprite and resets the zoom value to
 * zero. It does this only when called within 0.2 seconds of ZoomEventBehavior's mouse-down time.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class FullScreenInvokerBehavior : MonoBehaviour {
  public void ActivateFullScreen() {
    // For example, a mouse-down 0.3 seconds ago returns without opening.
    if (DateTime.Now - ZoomEventBehavior.zoomBehaviorSingleton.mouseDownTime >
        TimeSpan.FromSeconds(0.2)) {
      return;
    }

    ZoomEventBehavior.zoomBehaviorSingleton.zoomValue = 0f;
    FullScreenActivatorBehavior.singleton.fullScreenGameObject.SetActive(true);
    var fullScreenImage =
        FullScreenActivatorBehavior.singleton.fullScreenGameObject.transform
            .Find("Canvas")
            .Find("PhotoFullScreenPicture");
    var imageComponent = fullScreenImage.GetComponent<Image>();
    imageComponent.sprite = this.GetComponent<Image>().sprite;
  }
}
