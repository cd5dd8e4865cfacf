/*
 * Runs the VIP dialog, which shows the gems put toward the next VIP level, lists the current and
 * next level perks, and animates a circular fill bar. The bar's material _Cutoff equals 1 minus
 * currentGems / TotalGemCount. initVipDialog resets the parts and fills the counts before starting
 * updateCircleBar, which reads those counts. addGems sends the slider's chosen gems through
 * GameManager after a confirm dialog, then updates the counts and replays the fill. When
 * GameManager reports a higher VIP level, updateCircleBar calls initVipDialog again for the next
 * level, moving up one level per run.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class VIPDialogHandler : MonoBehaviour {
	/// <summary>
	/// A value of -1 means there is no next level: the count shows MAX and addGems does nothing.
	/// </summary>
	public int TotalGemCount;
	public int currentGems;
	int currentVipLevel;
	public GameObject vipLogo;
	public GameObject gemsCollection;
	static VIPDialogHandler instance;
	/// <summary>
	/// Looks up vipDialogHolder on first use and caches the component.
	/// </summary>
	public static VIPDialogHandler Instance{
		get{
			return instance ?? (instance = GameObject.Find("vipDialogHolder").GetComponent<VIPDialogHandler>());
		}
	}
	/// <summary>
	/// The m and n keys open the dialog with fixed values at VIP level 1 or 15.
	/// </summary>
	void Update () {
		if(Input.GetKeyDown("m")){
			initVipDialog(800, 1, 3000, 0);
		}
		if(Input.GetKeyDown("n")){
			initVipDialog(800, 15, 3000, 0);
		}
	}
	public void initVipDialog(int maxGemsAvail, int vipLevel, int totalGems, int currGems, bool last = false){
		resetVipDialog();
		this.transform.Find("Handle").GetComponent<VIPSliderHandler>().setMaxGems(maxGemsAvail);
		vipLogo.GetComponent<VipLevelUpHandler>().initVIP(vipLevel);
		currentVipLevel = vipLevel;
		updateGems(currGems, totalGems);
		updateDescription(vipLevel);
		StartCoroutine(updateCircleBar());
		// StartCoroutine has already run updateCircleBar up to its first yield, so the coroutine
		// read the previous cutoff as its starting point; this line sets the target immediately.
		// Example: 1500 of 3000 gems gives a cutoff of 0.5.
		transform.Find("Logo Holder/Fill Bar").GetComponent<SpriteRenderer>().material.SetFloat("_Cutoff", 1 - currentGems / (float)TotalGemCount);
	}
	/// <summary>
	/// First throws InvalidOperationException when vipSDs has no entry for vip. At the top level
	/// the Where is empty, so each row shows only the current value. Each of the five rows shows
	/// the current value, then the next level's value after " ^c0f0f@ " when one exists.
	/// </summary>
	public void updateDescription(int vip){
		GameObject.Find("VipDescriptionTxt").GetComponent<tk2dTextMesh>().anchor = LanguageManager.Instance.IsRTL() ? TextAnchor.MiddleRight : TextAnchor.MiddleLeft;
		GameObject.Find("VipDescriptionTxt").transform.localPosition = LanguageManager.Instance.IsRTL() ? new Vector3(28.42f, 10.6f) : new Vector3(-10.5f, 10.6f);
		tk2dTextMesh valueText = GameObject.Find("VipDescriptionValues").GetComponent<tk2dTextMesh>();
		VIPStaticData VipData = PatchManager.Instance.vipSDs.First(t => t.level == vip);
		var otherVip = PatchManager.Instance.vipSDs.Where(t => t.level == vip + 1).ToList();
		valueText.text = "\n\n";
		//1
		valueText.text += GameManager.Instance.stilizeTime(VipData.instantFinishUpgradeTime, true).TrimEnd(' ') 
				+ (otherVip.Count > 0 ? " ^c0f0f@ " + GameManager.Instance.stilizeTime(otherVip[0].instantFinishUpgradeTime, true).TrimEnd(' ') : string.Empty) + "\n\n";
		//2				
		valueText.text += "^cffff" + VipData.bonusGoldProductionRate + "%" +(otherVip.Count > 0 ? " ^c0f0f@ "+otherVip[0].bonusGoldProductionRate+"%": string.Empty)+ "\n\n";
		//3
		valueText.text += "^cffff" + VipData.bonusOilProductionRate + "%" + (otherVip.Count > 0 ? " ^c0f0f@ "+otherVip[0].bonusOilProductionRate+"%": string.Empty)+ "\n\n";
		//4	
		valueText.text += "^cffff" + VipData.bonusXp + "%" + (otherVip.Count > 0 ? " ^c0f0f@ "+otherVip[0].bonusXp+"%": string.Empty)+ "\n\n";
		//5
		valueText.text += "^cffff" + VipData.researchCostReduction + "%" + (otherVip.Count > 0 ? " ^c0f0f@ "+otherVip[0].researchCostReduction+"%": string.Empty) + "\n\n";;
	}
	/// <summary>
	/// The slider value is read before the confirm dialog opens. The counts, slider and animations
	/// only change in the success callback of sendGemForVip.
	/// </summary>
	public void addGems(){
		if(TotalGemCount == -1){
			return;
		}
		int slectedGems = this.transform.Find("Handle").GetComponent<VIPSliderHandler>().getSelectedGems();
		GameObject.Find("GemDialog").GetComponent<gemDialog>().ShowGemGeneralDialogWithText(()=>{
			GameManager.Instance.sendGemForVip(slectedGems, ()=>{
				gemsCollection.SetActive(false);
				 gemsCollection.transform.position = transform.Find("Add").transform.position;
				updateGems(currentGems + slectedGems, TotalGemCount);
				transform.Find("Handle").GetComponent<VIPSliderHandler>().reset();
				StartCoroutine(updateCircleBar());
				StartCoroutine(surfGems(1f, transform.Find("Add"), transform.Find("gemIcon")));
			});
		}, slectedGems,LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.gem_consume_question, true));
	} 
	public void resetVipDialog(){
		gemsCollection.SetActive(false);
		gemsCollection.transform.position = transform.Find("Add").transform.position;
		transform.Find("Handle").GetComponent<VIPSliderHandler>().reset();
		vipLogo.GetComponent<VipLevelUpHandler>().reset();
	}
	/// <summary>
	/// Example: 1500 and 3000 show "1500/3000", while a total of -1 shows MAX.
	/// </summary>
	void updateGems(int current, int total){
			TotalGemCount = total;
			currentGems = current;
			transform.Find("gemCount").GetComponent<tk2dTextMesh>().text = total == - 1 ? "MAX" : current.ToString()+"/"+total.ToString();
	}
	/// <summary>
	/// Eases the cutoff toward 1 minus the fill fraction, using a Lerp step that grows with elapsed
	/// time, and stops within 0.01 of the target. It only ever lowers the cutoff. With
	/// TotalGemCount at -1 the target is above 1, so the loop is skipped.
	/// </summary>
	IEnumerator updateCircleBar(){
		float elapsed = 0;
		float currentPercent = transform.Find("Logo Holder/Fill Bar").GetComponent<SpriteRenderer>().material.GetFloat("_Cutoff");
		float finalPercent = currentGems / (float)TotalGemCount;
		if(currentGems < 1){
			transform.Find("Logo Holder/Fill Bar").GetComponent<SpriteRenderer>().material.SetFloat("_Cutoff", 1);
		}
		while(currentPercent > 1 - finalPercent+ 0.01f){
			currentPercent = Mathf.Lerp(currentPercent, (1 - finalPercent), elapsed * 0.06f);
			transform.Find("Logo Holder/Fill Bar").GetComponent<SpriteRenderer>().material.SetFloat("_Cutoff", currentPercent);
			elapsed += Time.deltaTime;
			yield return null;
		}
		if(currentVipLevel < GameManager.Instance.vipLevel)
		{
			 transform.Find("Logo Holder/Fill Bar").GetComponent<SpriteRenderer>().material.SetFloat("_Cutoff", 1);
			currentVipLevel++;
			int gem = Mathf.Min(GameManager.Instance.gemsPurchased - GameManager.Instance.gemsUsed, 68300);
			// The next level's cost comes from vipSDs, or -1 when no higher level exists. This
			// call starts another updateCircleBar.
			initVipDialog(gem, currentVipLevel, PatchManager.Instance.vipSDs.Where(t => t.level == currentVipLevel+1).Select(t => t.cost).DefaultIfEmpty(-1).First(), GameManager.Instance.vipGemUsed);
			vipLogo.GetComponent<VipLevelUpHandler>().vipLevelUp(currentVipLevel);
			Camera.main.GetComponent<soundHandler>().runEffect("vipLevelUp");
			yield return new WaitForSeconds(1.8f);
		}
	}
	/// <summary>
	/// Moves the gem group from src to dest along a SmoothStep curve. Once elapsed passes duration
	/// the curve stays at 1, so the group ends within 0.1 of dest. Vector2.Lerp drops the z value.
	/// </summary>
	IEnumerator surfGems(float duration, Transform src, Transform dest){
		gemsCollection.SetActive(true);
		Vector2 refvect = Vector2.zero;
		float elapsed = 0.0f;
		while (Vector3.Distance(gemsCollection.transform.position, dest.transform.position) > 0.1) {
			float clamped = elapsed/duration;
			 gemsCollection.transform.position = Vector2.Lerp(src.position, dest.position, Mathf.SmoothStep( 0, 1, clamped ) );
			elapsed += Time.deltaTime;
			yield return null;
		}
	}
}
