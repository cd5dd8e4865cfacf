/*
 * Spends a held ticket, or shows a video ad in place of one, by sending the matching use request
 * to GameManager. The forLab and forWeapon flags pick the request and, on the video path, the
 * placement name passed to the ad.
 */
using UnityEngine;

public class TimeTicketUseHandler : MonoBehaviour {

	public RewardManager.Reward meAsTimeTicket;
	public bool forWeapon;
	public bool forLab;
	public bool video;

	public void useTimeTicket()
	{
		if(video)
		{
			string where = "building";
			if(forLab)
			{
				where = "lab";
			}
			// forWeapon is checked after forLab, so with both set the placement is "weapon".
			if(forWeapon)
			{
				where = "weapon";
			}
			GameManager.Instance.transform.GetComponent<VideoAdHandler>().showVideoAd(where,() => {
				// On the video path a ticket id of -1 is sent in place of a held ticket's id.
				if(!forLab)
				{
					GameManager.Instance.sendUseTimeTicketRequest(-1,forWeapon);
					
				}
				else if (forLab)
				{
					GameManager.Instance.sendUseTimeTicketInLabRequest(-1);
				}
			});
			
			return;
		}
		// Boost tickets ignore forLab and forWeapon and use their own request.
		if (meAsTimeTicket.rType == RewardManager.RewardType.ticketBoost) {
			GameManager.Instance.sendUseBoostTicketRequest(meAsTimeTicket.ticketID);
		} else {
			if (!forLab) {
				GameManager.Instance.sendUseTimeTicketRequest (meAsTimeTicket.ticketID, forWeapon);

			} else if (forLab) {
				GameManager.Instance.sendUseTimeTicketInLabRequest (meAsTimeTicket.ticketID);
			}
		}
	}
}
