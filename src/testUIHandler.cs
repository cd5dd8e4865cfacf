/*
 * Shows or hides its object by position according to GameManager.testMode, checked every physics
 * step. Objects whose type is "test" sit at the local origin only in test mode, and every other
 * type only outside it. The object on the inactive side is parked at (-100, -100). type must be a
 * non-null string.
 */
using UnityEngine;

public class testUIHandler : MonoBehaviour
{
    public string type;

    public GameManager gm;

    // Use this for initialization
    void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    void FixedUpdate()
    {
        if (type.Equals("test"))
        {
            if (gm.testMode)
            {
                transform.localPosition = new Vector3(0, 0, -6.5f);
            }
            else
            {
                transform.localPosition = new Vector3(-100, -100, -6.5f);
            }
        }
        else
        {
            if (!gm.testMode)
            {
                transform.localPosition = new Vector3(0, 0, -6.5f);
            }
            else
            {
                transform.localPosition = new Vector3(-100, -100, -6.5f);
            }
        }
    }
}
