using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The reward pop-up (DisplayPopUp): callers fill rewards, then desplayStart shows the chest for
/// the pop-up type and hands it the rewards; the chest (chestHandler) opens them batch by batch and
/// runs act when all are shown.
/// </summary>
public class RewardDisplayHandler : MonoBehaviour {

    public List<RewardManager.Reward> rewards = new List<RewardManager.Reward>();

    /// <summary>
    /// One chest child per pop-up type: 0 plain rewards, 1 attack chest, 2 mission chest and league
    /// rewards, 3 bought chest.
    /// </summary>
    public GameObject[] chests;

    public void desplayStart(int type, Action act)
    {
        for (int i = 0; i < chests.Length; i++)
        {
            chests[i].SetActive(i == type);
        }
        // The chest removes rewards from the list it is given as it shows them, so it gets a copy;
        // a caller's own list (LoginRewardHandler's) stays whole.
        chests[type].GetComponent<chestHandler>().ticketsPopUpHandler(new List<RewardManager.Reward>(rewards), act);
    }
}
