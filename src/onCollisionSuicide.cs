/*
 * Makes a projectile destroy itself shortly after hitting anything with a different tag, spawning
 * its explosion prefab at that point. Fire projectiles also apply a fire buff to what they hit.
 */
using UnityEngine;
using System.Collections;

public class onCollisionSuicide : MonoBehaviour {
	public bool isFire;
	public GameObject explosion;
	public bool isWeapon;
	public WeaponLevelManager wlm;
	public float secondsToSuicide = 0.2f;
	public int fireTime = 1;
	public int fireForce = 1;
	
	void Start () {
		wlm = transform.GetComponent<WeaponLevelManager>();
		isWeapon = wlm != null;
	}
	void OnCollisionEnter2D(Collision2D collision){
	
		if(isFire){
			if(collision.gameObject.tag != "earth" && collision.gameObject.tag != "fireParticle"){
				// The try block absorbs hits on objects that have no BuffHandler; hits on earth
				// and fire particles are skipped before it.
				try{
				collision.gameObject.GetComponent<BuffHandler>().fireBoombBuff(fireForce, fireTime);
				}catch(System.Exception){}
			}
		}
		if(collision.gameObject.tag != transform.tag ){
		StartCoroutine(suicideAfterSeconds(secondsToSuicide));
		}
		if( isWeapon && wlm.weptype == WeaponManager.WeaponType.giantArrow ){
			Camera.main.GetComponent<soundHandler>().runEffect("arrow");
		}
	}

	IEnumerator suicideAfterSeconds(float seconds) {
		yield return new WaitForSeconds(seconds);
		Destroy(gameObject);
		// Destroy only takes effect at the end of the frame, so the transform is still readable
		// here.
		Instantiate(explosion, transform.position, transform.rotation);
	}	
}
