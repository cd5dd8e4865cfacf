using UnityEngine;

/// <summary>
/// A fill bar. By default now counts what is missing, so the bar shows (max - now) / max; a
/// fillable bar shows now / max. The fraction is drawn as the x scale of fill.
/// </summary>
public class barHandler : MonoBehaviour {

	public float now;
	public float max = 100;
	public bool fillable;
	public GameObject fill;

	public void setMax(float max, bool fillable){
		this.max = max;
		this.fillable = fillable;
	}

	void Update () {
		if (fill == null)
			return;
		float part = max > 0 ? Mathf.Clamp01 ((fillable ? now : max - now) / max) : 0;
		Vector3 scale = fill.transform.localScale;
		fill.transform.localScale = new Vector3 (part, scale.y, scale.z);
	}
}
