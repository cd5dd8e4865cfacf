using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays out the ticket inventory: one item per kind of ticket, in rows of columns, each showing the
/// reward and how many of it there are, and using it (InventoryTicketHandler) when clicked.
/// </summary>
public class InventoryDisplayHandler : MonoBehaviour {

    public GameObject itemPrefab;
    public int columns = 4;
    public float spacingX = 16f;
    public float spacingY = 18f;

    /// <summary>
    /// counts[i] is how many tickets rewards[i] stands for.
    /// </summary>
    public void inventoryItemDisplayer(List<int> counts, List<RewardManager.Reward> rewards)
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            GameObject item = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            item.transform.SetParent(transform);
            item.transform.localPosition = new Vector3((i % columns) * spacingX, -(i / columns) * spacingY, 0);
            item.transform.localScale = Vector3.one;
            PopUpRewardHandler.showReward(item.transform, rewards[i].rType, rewards[i].value);
            // Count 3 shows as X3, as InventoryItemHandler shows it.
            item.transform.Find("Count").GetComponent<tk2dTextMesh>().text = "X" + counts[i];
            item.GetComponent<InventoryTicketHandler>().me = rewards[i];
        }
    }
}
