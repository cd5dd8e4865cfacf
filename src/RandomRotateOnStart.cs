/*
 * Turns the object by a random whole-degree angle from 0 to 359, scaled by the vector, at Start
 * and on each later re-enable.
 */
using UnityEngine;

public class RandomRotateOnStart : MonoBehaviour
{
	private Transform t;

	private bool isInitialized;

	public Vector3 NormalizedRotateVector = new Vector3(0f, 1f, 0f);

	private void Start()
	{
		t = base.transform;
		t.Rotate(NormalizedRotateVector * Random.Range(0, 360));
		isInitialized = true;
	}

	private void OnEnable()
	{
		// OnEnable runs before the first Start, so the flag stops a second turn on first
		// activation.
		if (isInitialized)
		{
			t.Rotate(NormalizedRotateVector * Random.Range(0, 360));
		}
	}
}
