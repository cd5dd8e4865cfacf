/*
 * Redeems a gold or oil ticket reward and ignores other reward types. useIt compares the ticket
 * value with the free space, which is max capacity minus the current amount. If the value is
 * larger, it asks through the yesNo dialog and sends the use request only on yes. Otherwise it
 * sends the request at once.
 */
using System;
using UnityEngine;



public class InventoryTicketHandler : MonoBehaviour {

    public RewardManager.Reward me;
    private static Action cachedAction;
	// Use this for initialization
	void Start () {
        
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    private void useIt()
    {
        if (me.rType == RewardManager.RewardType.ticketGold ||
            me.rType == RewardManager.RewardType.ticketOil)
        {

            //if ticket value is bigger than currently capaicty
            if ((me.rType == RewardManager.RewardType.ticketGold && me.value > GameManager.Instance.getMaxGoldCapacity() - GameManager.Instance.currentGold) || 
                (me.rType == RewardManager.RewardType.ticketOil && me.value > GameManager.Instance.getMaxOilCapacity() - GameManager.Instance.currentOil))
            {
                // show yes no dialog
                GameObject.Find("yesNo").GetComponent<yesNoHandler>().ShowYesNoDialog(() =>
                {
                    //yes clicked
                    GameManager.Instance.sendUseTicketRequest(me.ticketID);

                }, () =>
                {
                    //no clicked
                }, LanguageManager.Instance.IsRTL() ? PersianParser.FixedPersian("ظرفیت منابع شما کمتر از مقدار کوپن \nاست، کوپن استفاده شود؟") : "Capacity is lower than tickets value, \nAre You Sure ?", false);
            }
            else
            {

               
                // Example: max gold 1000 and current 800 leave 200 free, so a 150 ticket lands
                // here with no prompt, while 250 would ask first.
                GameManager.Instance.sendUseTicketRequest(me.ticketID);
            }

        }
    }
}
