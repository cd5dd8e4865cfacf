using UnityEngine;

/// <summary>
/// Sits on the parent of the xp bar's fill and scales it in x to value / max.
/// </summary>
public class xpBarFillHandler : MonoBehaviour {

	public void updateBar(float max, float value){
		float part = max > 0 ? Mathf.Clamp01 (value / max) : 0;
		transform.localScale = new Vector3 (part, transform.localScale.y, transform.localScale.z);
	}
}
