/*
 * Slides this UI element and the linked that object between two layouts by setting target
 * positions on their ui_availibility_handler components.
 */
using UnityEngine;

public class clouderHandler : MonoBehaviour
{
    public GameObject that;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Brings both elements to the same target, 0.5 on both axes.
    /// </summary>
    public void CloudOn()
    {
        GetComponent<ui_availibility_handler>().totalPosition = true;
        GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GetComponent<ui_availibility_handler>().totalY = 0.5f;

        that.GetComponent<ui_availibility_handler>().totalPosition = true;
        that.GetComponent<ui_availibility_handler>().totalX = 0.5f;
        that.GetComponent<ui_availibility_handler>().totalY = 0.5f;
    }

    /// <summary>
    /// Sends this element to x 2 and that to x -1, moving them apart in opposite directions while y
    /// stays 0.5.
    /// </summary>
    public void CloudOff()
    {
        GetComponent<ui_availibility_handler>().totalPosition = true;
        GetComponent<ui_availibility_handler>().totalX = 2f;
        GetComponent<ui_availibility_handler>().totalY = 0.5f;

        that.GetComponent<ui_availibility_handler>().totalPosition = true;
        that.GetComponent<ui_availibility_handler>().totalX = -1f;
        that.GetComponent<ui_availibility_handler>().totalY = 0.5f;
    }
}
