/*
 * On any 2D collision, spawns the explosion prefab at this object's position and rotation and
 * destroys this object. If the object hit is tagged madeWood, it first sets that wood's
 * wood_health_manager health to 0.
 */
using UnityEngine;

public class ultraDamageOnCollision : MonoBehaviour {
	
	public GameObject explosion;
	
	void OnCollisionEnter2D(Collision2D collision)
	{
        GameObject collider = collision.gameObject;

        if (collider.tag.Equals("madeWood"))
        {
            collider.GetComponentInChildren<wood_health_manager>().health = 0;
            Instantiate(explosion, transform.position, transform.rotation);
            Destroy(gameObject);
        }
        else
        {
            Instantiate(explosion, transform.position, transform.rotation);
            Destroy(gameObject);
        }
	}
	
}
