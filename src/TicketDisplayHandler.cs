using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays out time or boost tickets in a row for a building, weapon or lab speed-up; clicking one
/// (TimeTicketUseHandler) uses it there.
/// </summary>
public class TicketDisplayHandler : MonoBehaviour {

    public GameObject ticketPrefab;
    public float spacing = 17f;

    public void showListofTimeTicketsForUse(List<RewardManager.Reward> tickets, bool forWeapon, bool forLab)
    {
        for (int i = 0; i < tickets.Count; i++)
        {
            GameObject item = Instantiate(ticketPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            item.transform.SetParent(transform);
            item.transform.localPosition = new Vector3(i * spacing, 0, 0);
            item.transform.localScale = Vector3.one;
            PopUpRewardHandler.showReward(item.transform, tickets[i].rType, tickets[i].value);
            TimeTicketUseHandler handler = item.GetComponent<TimeTicketUseHandler>();
            handler.meAsTimeTicket = tickets[i];
            handler.forWeapon = forWeapon;
            handler.forLab = forLab;
        }
    }
}
