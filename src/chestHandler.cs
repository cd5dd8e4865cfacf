/*
 * Deals a list of rewards out of a chest in batches of up to three tickets. ticketsPopUpHandler
 * must run first: it stores the list, the callback and the starting count, and hides every ticket.
 * Each later chestManager call does one of two things. If tickets are on show, it hides them and
 * deals the next batch; once the list is empty, it closes the chest and runs the callback a single
 * time. The Remaining label shows how many rewards are not yet dealt against the starting count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class chestHandler : MonoBehaviour
{
    public GameObject openedChest;
    public GameObject closedChest;
    public GameObject ticketsthree;
    public GameObject ticketstwo;
    public GameObject ticketsone;
    /// <summary>
    /// The pack now on show; null means no tickets are up, which chestManager uses to choose
    /// between dealing and hiding.
    /// </summary>
    GameObject ticketPack;
    /// <summary>
    /// Holds the caller's list object, not a copy, so removals in listSlicer empty the list the
    /// caller passed in.
    /// </summary>
    public List<RewardManager.Reward> rewards;
    int iniRewardsSize;
    private bool firstRound = true;
    private System.Action afterAct;
    
    
    public void ticketsPopUpHandler(List<RewardManager.Reward> rewards, System.Action act)
    {
        hideTickets();

        afterAct = act;
        this.rewards = rewards;
        // Example: 5 rewards gives 5/5 here, 2/5 after the first batch and 0/5 after the second.
        iniRewardsSize = rewards.Count;
        transform.Find("Remaining").GetComponent<tk2dTextMesh>().text = iniRewardsSize + "/" + iniRewardsSize;
    }

    void chestManager()
    {
        if (rewards.Count == 0)
        {
            hideTickets();

 
            GameManager.Instance.enablePan = true;
            // The callback path also refreshes the UI and requests tickets, then clears the
            // callback so a later empty call does not run it again.
            if (afterAct != null)
            {
                afterAct();
                GameManager.Instance.updateUiNumbers(false);
                GameManager.Instance.sendGetTicketsRequest();
                afterAct = null;
            }
            else
            {
                GameManager.Instance.updateUiNumbers(false);
            }

            transform.parent.GetComponent<positionHandler>().y = 5;
            // Resetting these makes the next reward list start again from the closed chest.
            firstRound = true;
            openedChest.SetActive(false);
            closedChest.SetActive(true);
        }
        else
        {
            if (ticketPack == null)
            {
                if (firstRound == true)
                {

                    StartCoroutine(openChesst());
                    Camera.main.GetComponent<soundHandler>().runEffect("chest");
                    firstRound = false;
                }
                else
                {
                    StartCoroutine(BelarzunChesst());
                    Camera.main.GetComponent<soundHandler>().runEffect("chest");

                }
            }
            else
            {
                // Hiding clears ticketPack, so the recursive call reaches the dealing branch and
                // deals the next batch in this same call.
                hideTickets();
                chestManager();
            }
        }
    }



    void updateRemaining()
    {
        transform.Find("Remaining").GetComponent<tk2dTextMesh>().text = rewards.Count + "/" + iniRewardsSize;
    }


    void hideTickets()
    {
        // Deactivates every child of all three packs and leaves ticketPack null, whichever pack
        // was on show.
        for (int j = 0; j < 3; j++)
        {


            if (j == 0)
            {
                ticketPack = ticketsone;
            }
            else if (j == 1)
            {
                ticketPack = ticketstwo;
            }
            else
            {
                ticketPack = ticketsthree;
            }



            for (int i = 0; i < ticketPack.transform.childCount; i++)
            {
                ticketPack.transform.GetChild(i).gameObject.SetActive(false);
            }
            ticketPack = null;
        }
    }

    IEnumerator BelarzunChesst()
    {
        if (ticketPack != null)
        {
            hideTickets();
        }
        openedChest.GetComponent<Animator>().SetTrigger("open");
        yield return new WaitForSeconds(0.1f);
        listSlicer(rewards);
        updateRemaining();
    }

    IEnumerator openChesst()
    {
        if (ticketPack != null)
        {
            hideTickets();
        }
        closedChest.GetComponent<Animator>().SetTrigger("open");
        // The short wait lets the closed chest's animation start before it is swapped for the open
        // one and the tickets appear.
        yield return new WaitForSeconds(0.1f);
        openedChest.SetActive(true);
        closedChest.SetActive(false);
        listSlicer(rewards);
        updateRemaining();
    }
    /// <summary>
    /// Takes up to three rewards from the end of the list and removes each one once it is shown.
    /// Removing from the end keeps the lower indices valid: with 5 rewards, i = 0 shows index 4, i
    /// = 1 index 3 and i = 2 index 2, which leaves 2 rewards for the two-ticket pack on the next
    /// call. An empty list shows nothing and leaves ticketPack unchanged.
    /// </summary>
    void listSlicer(List<RewardManager.Reward> rewards)
    {
        Debug.Log("%3");
        int rewardsCount = rewards.Count;
        if (rewardsCount >= 3)
        {
            for (int i = 0; i < 3; i++)
            {
                ticketsthree.transform.GetChild(i).GetComponent<PopUpRewardHandler>().showPop(rewards[rewardsCount - i - 1].value, rewards[rewardsCount - i - 1].rType, rewards[rewardsCount - i - 1]);
                rewards.RemoveAt(rewardsCount - i - 1);
                ticketsthree.transform.GetChild(i).gameObject.SetActive(true);
            }
            ticketPack = ticketsthree;
            ticketsthree.GetComponent<ticketBlobHandler>().ticketsShow();
        }
        else if (rewardsCount == 2)
        {
            for (int i = 0; i < 2; i++)
            {
                ticketstwo.transform.GetChild(i).GetComponent<PopUpRewardHandler>().showPop(rewards[rewardsCount - i - 1].value, rewards[rewardsCount - i - 1].rType, rewards[rewardsCount - i - 1]);
                rewards.RemoveAt(rewardsCount - i - 1);
                ticketstwo.transform.GetChild(i).gameObject.SetActive(true);
            }
            ticketPack = ticketstwo;
            ticketstwo.GetComponent<ticketBlobHandler>().ticketsShow();
        }
        else if (rewardsCount == 1)
        {
            ticketsone.transform.GetChild(0).GetComponent<PopUpRewardHandler>().showPop(rewards[0].value, rewards[0].rType, rewards[0]);
            rewards.RemoveAt(0);
            ticketsone.transform.GetChild(0).gameObject.SetActive(true);
            ticketPack = ticketsone;
            ticketsone.GetComponent<ticketBlobHandler>().ticketsShow();
        }
    }
}
