/*
 * Removes an object in one of two ways. A destroyable object goes after a timeout or once it
 * stops, and any other object goes on trigger contacts.
 */
using UnityEngine;
using System.Collections;

public class on_stop_suicide : MonoBehaviour {
	bool suiciding;
	float lastVel = -1;
	float startTime;
	public float timeToSuicide = -1;

	public bool destroyable = true;
	
	void Start () {
		startTime = Time.time;

		
	}
		
	void Update () {
	if(destroyable){
		// With the default timeToSuicide of -1, the elapsed time is always greater, so the object
		// is destroyed on its first Update unless the field is set.
		if (Time.time - startTime > timeToSuicide) {
			Destroy(gameObject);
			}
		
		// Tracks the peak squared speed. The first frame the speed drops below that peak marks the
		// object as slowing, and it is destroyed once its velocity is exactly zero.
		if( gameObject.GetComponent<Rigidbody2D>().velocity.sqrMagnitude >= lastVel){
			lastVel = gameObject.GetComponent<Rigidbody2D>().velocity.sqrMagnitude;
		}else{
			suiciding = true;
		}
		if( suiciding && gameObject.GetComponent<Rigidbody2D>().velocity == Vector2.zero){
			Destroy(gameObject);
		}
	  }
	}
	void OnTriggerEnter2D(Collider2D collision){
    if(!destroyable){
		// A non-destroyable object vanishes at once on touching anything whose name contains
		// Plunk. It goes one second after touching anything else except fire particles.
		if( !(collision.gameObject.name.Contains("Plunk"))  && !(collision.gameObject.tag.Equals("fireParticle"))){
			StartCoroutine(suicideAfterSeconds(1));
		}
		if( collision.gameObject.name.Contains("Plunk")){
			Destroy(gameObject);
		}
	 }
	}
	
	IEnumerator suicideAfterSeconds(float seconds) {
		yield return new WaitForSeconds(seconds);
		Destroy(gameObject);
	}	
}
