/*
 * Hides and reuses objects carried over between scenes through the static list in DontDestroyObj,
 * and fits the camera to a fixed width. Awake first destroys every object registered by the
 * previous scene, then registers this scene's own list, then switches on ActiveObejectList one
 * object per frame. OnDestroy moves the registered objects into DontDestroyOnLoad, shrunk and
 * deactivated, so they survive the scene change until the next scene's controller destroys them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadController : MonoBehaviour {
  [SerializeField] protected List<GameObject> ActiveObejectList;
  [SerializeField] protected List<GameObject> DontDestoryList;

  private void Awake() {

    float oldSize = Camera.main.orthographicSize;
    // Fixes the visible width at 5.625 world units, since width is twice the size times the
    // aspect; a 9:16 screen with aspect 0.5625 gets size 2.8125 / 0.5625 = 5.
    Camera.main.orthographicSize = 2.8125f / Camera.main.aspect;

    // Removal runs before adding, so only objects left by the previous scene are destroyed and
    // this scene's list survives.
    RemoveDontDestroy();
    AddDontDestory();

    StartCoroutine(ObjectActive());
  }

  private IEnumerator ObjectActive() {
    // The first yield delays activation by one frame, and each later yield spreads the activations
    // out to one object per frame.
    yield return null;
    foreach (var go in ActiveObejectList) {
      go.SetActive(true);
      yield return null;
    }
  }

  public void RemoveDontDestroy() {
    if (DontDestroyObj.DontDestroyList == null || DontDestroyObj.DontDestroyList.Count == 0) return;
    // Iterates over a copy, because the loop removes entries from the shared list itself.
    var WillRemoveObject = DontDestroyObj.DontDestroyList.ToList();
    foreach (var outEle in WillRemoveObject) {
      DontDestroyObj.DontDestroyList.Remove(outEle);
      Destroy(outEle);
    }
  }

  public void AddDontDestory() {
    // Nothing is registered in the scene named "Loading", so the previous scene's objects are not
    // kept through that scene.
    if (SceneManager.GetActiveScene().name == "Loading" || DontDestoryList == null) return;
    if (DontDestroyObj.DontDestroyList == null) {
      DontDestroyObj.DontDestroyList = new List<GameObject>();
    }
    foreach (var go in DontDestoryList) {
      DontDestroyObj.DontDestroyList.Add(go);
    }
  }
  public void OnDestroy() {
    if (DontDestoryList == null) return;
    foreach (var go in DontDestoryList)
    {
      // The Unity bool check skips entries that are unassigned or already destroyed.
      if (go)
      {
        DontDestroyOnLoad(go);
        go.transform.localScale=Vector3.zero;
        go.SetActive(false);
      }
    }
  }
}
