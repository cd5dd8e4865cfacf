/*
 * Drives a weapon-building button. Pressing and holding it repeatedly queues one weapon of the
 * button's type, and updateNumbers refreshes its icon, level, count and price labels. hold and
 * unHold change the holded flag only after a 0.2 second delay. While the flag is set and the
 * button stays within 0.5 units of where the hold began, Update calls AddThisToBuildList at most
 * every 0.25 seconds. Each accepted request sends a stripped copy of the button gliding to a queue
 * slot before WeaponManager is asked to add the weapon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class makeWeaponButtonHandler : MonoBehaviour {
	public GameManager gm;
	public bool disable;
	public int weaponIndex;
	public WeaponManager.WeaponType type;
	bool holded;
	public Vector3 holdStartPosition;
	float lastCalledTime = 0;
	
	void Start () {
		gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}
	
	void Update () {
		if( holded){
			Debug.Log("DISTANCE:" + Vector3.Distance(transform.position, holdStartPosition));
		}
		// Moving the button 0.5 units or more from holdStartPosition stops the repeats. Example:
		// once holded turns true, a call fires whenever more than 0.25 s has passed since
		// lastCalledTime, so a one-second still hold queues about four weapons.
		if( Vector3.Distance(transform.position, holdStartPosition) < 0.5f && holded && Time.time - lastCalledTime > 0.25f ){
			lastCalledTime = Time.time;
			AddThisToBuildList();
		}
	}
	public void hold(){
		holdStartPosition = transform.position;
		
		StartCoroutine(holdedAfterDelay(true));
	}
	public void unHold(){
		StartCoroutine(holdedAfterDelay(false));
	}
	/// <summary>
	/// Both hold and unHold go through this delay. A tap shorter than 0.2 s therefore still leaves
	/// holded true for a moment between the two delays, which can let Update queue one weapon.
	/// </summary>
	IEnumerator holdedAfterDelay(bool hold){
		yield return new WaitForSeconds(0.2f);
		holded = hold;
	}
	IEnumerator getcolorback(){
		yield return new WaitForSeconds( 0.3f);
		GetComponent<tk2dSprite>().color = Color.white;
	}
	
	/// <summary>
	/// Rejects the request when disable is set, or when total ammo plus this type's housing space
	/// (from its weaponSDs entry at index 1) would exceed the weapon space of the current inventory
	/// level. Example: 18 + 3 &gt; 20 is rejected, while 17 + 3 = 20 passes. A rejection shakes
	/// ammoSpace and flashes the button red for 0.3 s.
	/// </summary>
	void AddThisToBuildList(){
		if( disable)
			return;
		if( WeaponManager.Instance.totallAmmo + PatchManager.Instance.weaponSDs[(int)type][1].housingSpace > PatchManager.Instance.inventorySDs[GameManager.Instance.inventoryLevel].weaponSpace){
			GameObject.Find("ammoSpace").GetComponent<Animator>().SetTrigger("Shake");
			 GetComponent<tk2dSprite>().color = new Color(0.8f, 0f, 0f);
			 StartCoroutine(getcolorback());
			return;
		}
		StartCoroutine(lerpingtoQueue(type));
	}
	/// <summary>
	/// Picks the target slot under slotsHost: the first child that is empty, or whose first child
	/// is a queued button of the same type. If no child matches, the target stays slotsHost itself.
	/// </summary>
	IEnumerator lerpingtoQueue(WeaponManager.WeaponType type){
		
		
	
		 GameObject position = GameObject.Find("slotsHost");
		 for( int i = 0; i < position.transform.childCount; i++){
			if( position.transform.GetChild(i).childCount == 0){
				position = position.transform.GetChild(i).gameObject;
				break;
			}
			if( position.transform.GetChild(i).GetChild(0).GetComponent<weaponQeueButtonHandler>().type == this.type ){
				position = position.transform.GetChild(i).gameObject;
				break;
			}
		 }
		
		 // The clone is only a visual marker. Its icon, price, price background and info children
		 // are hidden, and its collider is zeroed so the copy cannot be clicked.
		 GameObject wpBtn = Instantiate(gameObject) as GameObject;
		 wpBtn.transform.position = gameObject.transform.position;
		 wpBtn.transform.localScale = new Vector3(0.6f, 0.6f, 1);
		 wpBtn.transform.Find("icon").gameObject.SetActive(false);
		 wpBtn.transform.Find("price").gameObject.SetActive(false);
		 wpBtn.transform.Find("priceBack").gameObject.SetActive(false);
		 wpBtn.transform.Find("info").gameObject.SetActive(false);
		 wpBtn.GetComponent<BoxCollider>().size = Vector3.zero;
		
		float elapsed = 0;
		 // The lerp factor grows by deltaTime each frame, so the copy eases toward the slot. It
		 // lands exactly once elapsed reaches 1 (about one second), which ends the loop.
		 while( Vector3.Distance(wpBtn.transform.position, position.transform.position) > 0.001f){
			wpBtn.transform.position = Vector3.Lerp(wpBtn.transform.position, position.transform.position, elapsed);
			elapsed += Time.deltaTime;
			yield return null;
		 }
		 // The weapon is added to the build list only after the flight ends and the marker is
		 // destroyed.
		 Destroy(wpBtn);
		 WeaponManager.Instance.addWeaponToBuildList(true, type, gm.activeBarracksDialog, 1, false) ;
	}
				
	public void updateNumbers(){
		// weaponIndex above 10 selects one icon sprite and a grey price colour. Otherwise the
		// button gets another sprite, a grey price background and an orange price colour.
		this.transform.FindChild("icon").GetComponent<tk2dSprite>().spriteId = weaponIndex > 10 ? 56 : 34;
		if( weaponIndex < 11){
		this.transform.FindChild("priceBack").GetComponent<tk2dSprite>().color = new Color32(165, 165, 165, 255);
		}
		tk2dTextMesh priceText = this.transform.FindChild("price").GetComponent<tk2dTextMesh>();
		priceText.color2 =   weaponIndex > 10 ?  new Color32(137, 137, 137, 255) : new Color32(255, 139, 0, 255) ;
		// A disabled button hides info and level by zeroing their scale. Its count label shows the
		// required barracks level using the label's inline colour markup, and the price is
		// cleared.
		if( disable){
			this.transform.FindChild("info").gameObject.transform.localScale = Vector3.zero;
			this.transform.FindChild("level").gameObject.transform.localScale = Vector3.zero;
			this.transform.FindChild("count").GetComponent<tk2dTextMesh>().text = "lvl: ^cf00f" + PatchManager.Instance.firstAvailablerBarracks[type] + "^cffff required";
			this.transform.FindChild("count").transform.localPosition = new Vector3(0f, -4.78f, 0f);
			priceText.text = string.Empty;
			
		}else{
			// The level must be a valid index into weaponSDs[weaponIndex], since the building cost
			// for that level is read from it.
			int level = WeaponManager.Instance.getWeaponLevel(type);
			this.transform.FindChild("level").GetComponent<tk2dTextMesh>().text = level + string.Empty;;
			this.transform.FindChild("count").GetComponent<tk2dTextMesh>().text = "X" + WeaponManager.Instance.getWeaponCountInInventory(type) + string.Empty ;
		priceText.text = GameManager.Instance.patchManager.weaponSDs[weaponIndex][level].buildingCost + string.Empty;
		}
	}
	
	void MakeWeaponsList(){
		 WeaponManager.Instance.sendQueueBuildRequest(GameManager.Instance.activeBarracksDialog);
	}
	public void onClickForInfoDialog(){
		GameManager.Instance.displayMenu.showWeaponInfoDialogByIndex(weaponIndex);
	}
	
}
