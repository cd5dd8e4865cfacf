/*
 * Slows a 2D body on each collision after a startup delay, dividing its horizontal velocity by ten
 * and its vertical velocity by two.
 */
using UnityEngine;

public class Bullet_health_system : MonoBehaviour
{
    public float timeToActive;
    private float starttime;
    // Use this for initialization
    void Start()
    {
        starttime = Time.time;
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (Time.time - starttime > timeToActive)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x / 10, GetComponent<Rigidbody2D>().velocity.y / 2);

        }

    }
}
