using UnityEngine;
using System;

/// <summary>
/// A check box that starts checked; each click (tk2dUIItem SendMessage target) flips it, shows or
/// hides its "tick" child and runs globalYesAction when it becomes checked or globalNoction when
/// it becomes unchecked.
/// </summary>
public class CheckBoxHandler : MonoBehaviour {

    public Action globalYesAction;
    public Action globalNoction;
    public bool isChecked = true;

    public void onClick()
    {
        isChecked = !isChecked;
        transform.Find("tick").localScale = isChecked ? Vector3.one : Vector3.zero;
        if (isChecked)
        {
            globalYesAction();
        }
        else
        {
            globalNoction();
        }
    }
}
