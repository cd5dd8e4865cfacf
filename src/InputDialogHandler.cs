/*
 * Shows a text-input prompt and hands the typed string to a callback. showDialog stores the
 * callback, clears the old input, keyboard and text, and sets the message. openKeyBoard opens the
 * on-screen keyboard seeded with the current input. FixedUpdate copies its text into inputString
 * once the keyboard reports done. onOkClicked passes inputString on.
 */
using UnityEngine;
using System;


public class InputDialogHandler : MonoBehaviour {

    Action<string> onyesAction;
    string inputString;
    TouchScreenKeyboard keyboard;

    public void showDialog(string message , Action<string> action)
    {
        GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GetComponent<ui_availibility_handler>().totalY = 0.5f;

        onyesAction = action;
        inputString = null;
        keyboard = null;
        (transform.Find("TextInputBox")).GetComponentInChildren<tk2dTextMesh>().text = string.Empty;
        (transform.Find("TextInputBox/DisplayText")).GetComponentInChildren<tk2dTextMesh>().text = string.Empty;
        (transform.Find("message")).GetComponentInChildren<tk2dTextMesh>().text = PersianParser.FixedPersian(message);
    }


    void FixedUpdate()
    {
        if (keyboard != null && keyboard.done)
        {
           
            inputString = keyboard.text;
            (transform.Find("TextInputBox")).GetComponentInChildren<tk2dTextMesh>().text = PersianParser.FixedPersian(inputString);
        }
    }
    void openKeyBoard()
    {
        keyboard = TouchScreenKeyboard.Open(inputString, TouchScreenKeyboardType.Default);
    }
    void onOkClicked()
    {
        GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GetComponent<ui_availibility_handler>().totalY = 2.5f;
        // Gets null if no keyboard finished since showDialog, because showDialog cleared
        // inputString.
        onyesAction(inputString);
    }
}
