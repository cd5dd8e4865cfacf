/*
 * Keeps an object pinned to a viewport spot. Every 0.03 seconds, a coroutine converts viewport
 * coordinates (x, y) at depth z into a world position through the UI camera.
 */
using System.Collections;
using UnityEngine;

public class positionHandler : MonoBehaviour {
  public float x;
  public float y;
  public float z = 20;
  public Camera UICam;

  void Start() {

  }

  void OnEnable() {
    if (UICam == null) {
      UICam = GameManager.Instance.UICam;
    }
    // Started on each enable, because Unity stops a GameObject's coroutines when it is
    // deactivated.
    StartCoroutine(FixedUpdater());
  }

  IEnumerator FixedUpdater() {
    while (true) {
      try {
        this.transform.position = UICam.ViewportToWorldPoint(new Vector3(x, y, z));
      }
      catch (System.Exception) {
        // If the camera is missing, it is fetched again from GameManager, and the loop tries the
        // conversion on the next tick.
        if (UICam == null) {
          UICam = GameManager.Instance.UICam;
        }
      }
      yield return new WaitForSeconds(0.03f);
    }
  }
}
