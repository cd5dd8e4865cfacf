/*
 * Every physics step, this sets the object's vertical scale from its local y position as 0.5 + (y
 * - 11) / 19. For example, y = 11 gives 0.5 and y = 30 gives 1.5.
 */
using UnityEngine;

public class SikhHandler : MonoBehaviour {

  void Start() {

  }

  void FixedUpdate() {
    this.transform.localScale = new Vector3(1, 0.5f + (this.transform.localPosition.y - 11) / 19, 1);
  }
}
