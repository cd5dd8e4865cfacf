/*
 * Shows a countdown on a text mesh and a child bar, taking one off the timer each second until it
 * reaches zero.
 */
using UnityEngine;

public class TicketDialogTimerHandler : MonoBehaviour {
	tk2dTextMesh timerText;
	barHandler  bar;
	public int timer;
	public int maxTimer;
	// Use this for initialization
	void Start () {
		timerText = GetComponent<tk2dTextMesh> ();
		timerText.text = string.Empty;

		bar = GetComponentInChildren<barHandler> ();

		timer = 1;
		InvokeRepeating ("timerTick", 1.0f, 1.0f);
		maxTimer = 1000;
	}

	public void timerTick()
	{
		// The timer only drops while it is positive, so it stops at zero and never goes negative.
		timer -= timer > 0?1:0;
		// The bar is only updated at 2 or more, so at 1 and 0 it keeps its last value.
		if(timer >= 2)
		{
			bar.setMax(maxTimer, false);
			bar.now = timer;
		}
		timerText.text = GameManager.Instance.stilizeTime (timer, true);
	}
}
