/*
 * Moves this object along its local z axis as Height times cos(elapsed time / Speed), keeping x
 * and y at zero.
 */
using UnityEngine;

public class FlyDemo : MonoBehaviour {

	private Transform t;
	public float Speed = 1.0f;
	public float Height = 1.0f;
	private float time;

	void Start () 
	{
		t = transform;
	}
	
	void Update () 
	{
		time += Time.deltaTime;
		float y = Mathf.Cos(time / Speed);
		
		t.localPosition = new Vector3(0.0f, 0.0f, y * Height);
	}
}
