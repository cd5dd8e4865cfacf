/*
 * Places a plank between its start and end points and sets up its physics. Start centres it
 * between the two points, scales it to their distance and rotates it to match. It then builds a
 * GeoLib line, scales the mass by length and size, and registers the plank in GameManager.woods
 * only in plain editing mode and when it is not enemy wood. Gravity stays off until the first
 * collision.
 */
using UnityEngine;
using GeoLib;

public class woodSelfManager : MonoBehaviour
{

	public int intX1, intY1, intX2, intY2;
	public Vector2 start;
	public Vector2 end;
	public GameManager gameManager;
	public float weight, size;
	private bool replayMode;
	public float intWeightAfterBuild;
	public C2DLine woodLine;
	public bool isEnemyWood;
	bool physiced;
	public int convertXYtoIntPos(int x, int y)
	{
		// Uses 46 slots per x value; for example, (2,3) gives 95.
		return x * 46 + y;
	}

	void Start ()
	{
		gameObject.tag = "madeWood";
		GameManager.Instance.justSaved = false;
		gameManager = GameManager.Instance;
		transform.position = (start + end) / 2;
		// Length is the span plus 5 units; size sets the thickness.
		transform.localScale = new Vector3 (Vector2.Distance (start, end) + 5, size, 1);
		// Vector2.Angle is unsigned (0 to 180), so the sign of start.y - end.y picks the rotation
		// direction. For example, start (0,10) and end (0,0) give +90.
		float angle = Mathf.Sign (start.y - end.y) * Vector2.Angle (new Vector2 (1, 0),
		                                                     new Vector2 (start.x - end.x, start.y - end.y));
		transform.rotation = Quaternion.Euler (0, 0, angle);
		woodLine = new C2DLine(start.x,start.y,end.x,end.y);
		// Mass is multiplied rather than set; a 40-unit plank of size 2 gets 20 times the prefab
		// mass.
		GetComponent<Rigidbody2D> ().mass *= Vector2.Distance (start, end) * size * 0.25f;
		GetComponent<Rigidbody2D> ().sleepMode = RigidbodySleepMode2D.StartAsleep;
		GetComponent<Rigidbody2D> ().gravityScale = 0f;

		if (!GameManager.Instance.attackMode && !GameManager.Instance.visitMode && !GameManager.Instance.battleMode &&
		    !isEnemyWood) {
			GameManager.Instance.woods.Add (this.gameObject);
		}
		return;
	}

	void OnCollisionEnter2D (Collision2D col)
	{
		// Only the first collision switches gravity on (scale 2) and sets the collider size to
		// 1.021.
		if (!physiced) {
			GetComponent<Rigidbody2D> ().gravityScale = 2;
			GetComponent<BoxCollider2D> ().size = Vector2.one * 1.021f;
			physiced = true;
		}
	}

	private bool isInterSect ()
	{
		return false;
	}
}
