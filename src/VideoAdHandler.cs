/*
 * Wraps the Heyzap incentivized video ad: Start initializes the SDK and fetches an ad. showVideoAd
 * registers a display listener, then waits in a coroutine until an ad is available and shows it,
 * tagged with the player id. The listener sets started on "show"; on "hide" it runs the caller's
 * finishAct before clearing started, and it ignores all other states.
 */
using UnityEngine;
using System.Collections;

public class VideoAdHandler : MonoBehaviour {

	public bool  started = false;

	void Start () {
		Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
		Heyzap.HZIncentivizedAd.Fetch ();
	}

	public void showVideoAd(string tag, System.Action finishAct){
		Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if ( adState.Equals("show") )
			{
					started = true;
			}
			if ( adState.Equals("hide") )
			{
					finishAct();
				started = false;
			}
			if ( adState.Equals("click") )
			{
			}
			if ( adState.Equals("failed") )
			{
			}
			if ( adState.Equals("available") )
			{
			}
			if ( adState.Equals("fetch_failed") )
			{
			}
			if ( adState.Equals("audio_starting") )
			{
			}
				if ( adState.Equals("audio_finished") )
			{
			}
		};
		Heyzap.HZIncentivizedShowOptions options = new Heyzap.HZIncentivizedShowOptions ();
		options.Tag = "WHERE THIS AD IS SHOWN";
		// The player id is passed as a string in IncentivizedInfo.
		options.IncentivizedInfo = GameManager.Instance.playerId + "";
		Heyzap.HZIncentivizedAd.SetDisplayListener (listener);


		StartCoroutine (WaitingForAdd (options));
	}

	private static IEnumerator WaitingForAdd(Heyzap.HZIncentivizedShowOptions inctOptions){
		while (!Heyzap.HZIncentivizedAd.IsAvailable ()) {
			yield return null;
		}
		Heyzap.HZIncentivizedAd.ShowWithOptions (inctOptions);
	}
}
