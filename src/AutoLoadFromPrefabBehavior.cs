/*
 * Loads a prefab from Resources at "cameras/" plus this object's name, instantiates it, and
 * parents it here at the local origin. Without async, Start loads at once and passes the instance
 * to ContextTracker. With async, a coroutine loads it over several frames and skips that hand-off.
 * UnloadPrefab destroys the instance and clears both references.
 */
using UnityEngine;

public class AutoLoadFromPrefabBehavior : MonoBehaviour {
  public bool autoLoad, async;
  public Object asset;
  public GameObject instance;
  public ResourceRequest resourceRequest;

  public void Start() {
    if (autoLoad) {
      if (!async) {
        LoadPrefab();
        ContextTracker.contextTrackerSingleton.StartEnableAndShow(instance);
      } else {
        StartCoroutine(LoadPrefabCoroutine());
      }
    }
  }

  public void LoadPrefab() {
    asset = Resources.Load("cameras/" + name);
    instance = Instantiate(asset) as GameObject;
    instance.transform.parent = this.transform;
    instance.transform.localPosition = Vector3.zero;
  }

  System.Collections.IEnumerator LoadPrefabCoroutine() {
    // An existing instance skips loading, so a repeat call does not create a second copy.
    if (instance == null) {
      resourceRequest = Resources.LoadAsync("cameras/" + this.name);
      yield return new WaitUntil(() => resourceRequest.isDone);
      yield return null; // give Unity a frame to catch up
      asset = resourceRequest.asset;
      instance = Instantiate(asset) as GameObject;
      yield return null;
      instance.transform.parent = this.transform;
      instance.transform.localPosition = Vector3.zero;
      yield return null;
    }
  }

  public void UnloadPrefab() {
    if (instance != null) {
      Destroy(instance);
      instance = null;
    }
    if (asset != null) {
      asset = null;
    }
  }
}
