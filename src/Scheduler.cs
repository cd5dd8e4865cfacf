/*
 * After StartInvoke, SchedulerTick advances the GameManager's timers every second from a
 * one-second delay, and UpdateTick repeats every 110 seconds with an empty body.
 */
using UnityEngine;

public class Scheduler : MonoBehaviour
{
	private GameManager gm;

	private void Start()
	{
		gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}

	public void StartInvoke()
	{
		InvokeRepeating("SchedulerTick", 1f, 1f);
		InvokeRepeating("UpdateTick", 1f, 110f);
	}

	private void SchedulerTick()
	{
		gm.UpdateTimers();
	}

	private void Update()
	{
	}

	private void UpdateTick()
	{
	}
}
