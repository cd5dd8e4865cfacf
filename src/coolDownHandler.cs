/*
 * Holds this object at local y 0 while GameManager's coolDownTimer is above 2 and moves it to y
 * 1100 otherwise, rechecked on every physics step.
 */
using UnityEngine;

public class coolDownHandler : MonoBehaviour
{
    public GameManager gm;

    // Use this for initialization
    private void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    private void FixedUpdate()
    {
        if (gm.coolDownTimer > 2)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
        }
        else
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 1100, transform.localPosition.z);
        }
    }
}
