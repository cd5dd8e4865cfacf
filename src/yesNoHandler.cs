using UnityEngine;
using System;

/// <summary>
/// Shared yes/no dialog: each Show method stores the two actions and slides the dialog on screen;
/// the yes and no buttons (tk2dUIItem SendMessage targets) hide it and run their action.
/// </summary>
public class yesNoHandler : MonoBehaviour {

    Action yesAction;
    Action noAction;
    bool shown;
    bool panBeforeShow;

    /// <summary>
    /// text "nochange" keeps the text the dialog already holds. fix shapes the text with
    /// PersianParser; callers pass false for text they have shaped already or for English text.
    /// </summary>
    public void ShowYesNoDialog(Action yes, Action no, string text, bool fix = true)
    {
        if (text != "nochange")
        {
            transform.Find("text").GetComponent<tk2dTextMesh>().text = fix ? PersianParser.FixedPersian(text) : text;
        }
        yesAction = yes;
        noAction = no;
        show();
    }

    /// <summary>
    /// Shown when the server closed the connection for inactivity: yes reloads the game, which
    /// connects again, and no quits.
    /// </summary>
    public void ShowOnlineDialog()
    {
        yesAction = () => GameManager.Instance.ResetGame();
        noAction = () => Application.Quit();
        show();
    }

    void show()
    {
        // The pan state is saved only when the dialog comes on screen, so showing it again while it
        // is up (ShowOnlineDialog is called on every tick) keeps the state from before.
        if (!shown)
        {
            panBeforeShow = GameManager.Instance.enablePan;
        }
        shown = true;
        // totalY 0.5 centres the dialog; hide moves it off screen with totalY 2, as gemDialog does.
        GetComponent<ui_availibility_handler>().totalPosition = true;
        GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GetComponent<ui_availibility_handler>().totalY = 0.5f;
        GameManager.Instance.enablePan = false;
    }

    void hide()
    {
        shown = false;
        GetComponent<ui_availibility_handler>().totalPosition = true;
        GetComponent<ui_availibility_handler>().totalX = 0.5f;
        GetComponent<ui_availibility_handler>().totalY = 2f;
        GameManager.Instance.enablePan = panBeforeShow;
    }

    public void onYesClicked()
    {
        hide();
        yesAction();
    }

    public void onNoClicked()
    {
        hide();
        noAction();
    }
}
