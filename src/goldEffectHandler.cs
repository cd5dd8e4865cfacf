/*
 * Floating text effect: StartAnimate sets its colours and start time, then FixedUpdate moves the
 * text up, fades it and moves it away.
 */
using UnityEngine;

public class goldEffectHandler : MonoBehaviour
{
    bool animate = false;
    float startTime;
    // Use this for initialization
    void Start()
    {
        animate = false;
    }

    public void StartAnimate()
    {
        animate = true;
        startTime = Time.time;
        GetComponent<tk2dTextMesh>().color = new Color(1f, 0.85f, 0.7f);
        GetComponent<tk2dTextMesh>().color2 = new Color(1f, 0.6f, 0f);
    }

    void FixedUpdate()
    {
        if (animate)
        {
            transform.Translate(new Vector2(0, 20 * Time.deltaTime));
            if (Time.time - startTime > 0.8f)
            {
                // Alpha drops by the step time on each step after 0.8 s, so by 1.28 s it has
                // fallen by about 0.48, from 1 to about 0.52.
                GetComponent<tk2dTextMesh>().color = new Color(GetComponent<tk2dTextMesh>().color.r, GetComponent<tk2dTextMesh>().color.g, GetComponent<tk2dTextMesh>().color.b, GetComponent<tk2dTextMesh>().color.a - Time.deltaTime);
                GetComponent<tk2dTextMesh>().color2 = new Color(GetComponent<tk2dTextMesh>().color2.r, GetComponent<tk2dTextMesh>().color2.g, GetComponent<tk2dTextMesh>().color2.b, GetComponent<tk2dTextMesh>().color2.a - Time.deltaTime);


            }
            if (Time.time - startTime > 1.28f)
            {

                animate = false;
                // Stopping and moving to (1000, 1000) ends the effect until StartAnimate runs
                // again.
                transform.position = new Vector3(1000, 1000); ;
            }
        }
    }
}
