/*
 * On every physics step, rewrites its text mesh with the league timer formatted by
 * GameManager.stilizeTime.
 */
using UnityEngine;

public class leagueTimerHandler : MonoBehaviour
{
	private tk2dTextMesh timerText;

	void Start()
	{
		this.timerText = base.GetComponent<tk2dTextMesh>();
	}

	void FixedUpdate()
	{
		this.timerText.text = GameManager.Instance.stilizeTime(RewardManager.Instance.leagueTimer, true) + string.Empty;
	}
}
