/*
 * Slides a toast panel up to topPos when a show method is called, and back down to -0.5 when it
 * ends. It does this by easing the y value of the positionHandler on this object each physics
 * step. Each show method resets the world position to the origin, fills in text or values, and
 * stamps the start time. FixedUpdate ends the toast after showingTime seconds, while hide ends it
 * at once. showRed and showGreen also tint the sliced background, and the other show methods keep
 * its current color.
 */
using UnityEngine;

public class toastHandler : MonoBehaviour
{
    private bool showing;
    private Vector2 firstPos;
    private string mText = string.Empty;

    public float showingTime = 4;
    private float showingStartTime = -1;
	public float topPos = 0.3f;

    public void showRed(string text)
    {
        mText = text;
        showing = true;
        transform.position = new Vector2(0, 0);
        firstPos = transform.position;
        GetComponentInChildren<tk2dTextMesh>().text = mText;
        // maxChars is set to the text length so the mesh fits the whole message; for an empty
        // string it becomes 0.
        GetComponentInChildren<tk2dTextMesh>().maxChars = mText.Length;
        GetComponentInChildren<tk2dSlicedSprite>().color = new Color(1, 0, 0.1f);
        showingStartTime = Time.time;
    }

    public void showGreen(string text)
    {
        mText = text;
        showing = true;
        transform.position = new Vector2(0, 0);
        firstPos = transform.position;
        GetComponentInChildren<tk2dTextMesh>().text = mText;
        GetComponentInChildren<tk2dTextMesh>().maxChars = mText.Length;
        GetComponentInChildren<tk2dSlicedSprite>().color = new Color(0.08f, 0.6f, 0.2f);
        showingStartTime = Time.time;
    }

    public void showIdentical(string text)
    {
        mText = text;
        showing = true;
        transform.position = new Vector2(0, 0);
        firstPos = transform.position;
        GetComponentInChildren<tk2dTextMesh>().text = mText;
        GetComponentInChildren<tk2dTextMesh>().maxChars = mText.Length;
        showingStartTime = Time.time;
    }

    public void showIdentical2(string xp, string gem)
    {
        showing = true;
        transform.position = new Vector2(0, 0);
        firstPos = transform.position;
        transform.Find("xp_val").GetComponentInChildren<tk2dTextMesh>().text = xp;
        transform.Find("ToastText").GetComponentInChildren<tk2dTextMesh>().text = gem;
        // Only the first text mesh found in the children gets maxChars 10, while two named child
        // meshes receive the xp and gem strings.
        GetComponentInChildren<tk2dTextMesh>().maxChars = 10;
        showingStartTime = Time.time;
    }

    public void show()
    {
        showing = true;
        transform.position = new Vector2(0, 0);
        firstPos = transform.position;
        showingStartTime = Time.time;
    }

    public void hide()
    {
        showing = false;
    }

    void FixedUpdate()
    {
        if (showing)
        {
            // Lerp with factor 5 times the step closes a share of the gap each step. At a 0.02 s
            // step the factor is 0.1, so moving from -0.5 toward 0.3 the first step reaches -0.42.
            // Calling a show method again restarts the timer.
            GetComponent<positionHandler>().y = Mathf.Lerp(GetComponent<positionHandler>().y, topPos, 5 * Time.deltaTime);
            if (Time.time - showingStartTime > showingTime)
            {
                showing = false;
            }
        }
        else
        {
            GetComponent<positionHandler>().y = Mathf.Lerp(GetComponent<positionHandler>().y, -0.5f, 5 * Time.deltaTime);

        }
    }
}
