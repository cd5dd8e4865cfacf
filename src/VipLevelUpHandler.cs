/*
 * Plays the VIP level-up effect. vipLevelUp tints the star particles and shows the new logo on
 * bumm and the previous level's logo on pre. A coroutine then waits one second, reveals bumm,
 * plays the particles, triggers "up" and hides pre, and after another 0.6 s shows bright. initVIP
 * records the current level, which reset uses to restore the pre view.
 */
using UnityEngine;
using System.Collections;

public class VipLevelUpHandler : MonoBehaviour {

	public GameObject bright;
	public GameObject bumm;
	public GameObject pre;

	private int currentVipLevel = 1;

	public Color[] colors_pack;
	private ParticleSystem particsParticles;

	public void reset(){
		bumm.SetActive(false);
		pre.SetActive(true);
		bright.SetActive (false);

		pre.transform.Find ("vip_logo").GetComponent<tk2dSprite> ().SetSprite (vipIdentifier(currentVipLevel));
	}

	public void vipLevelUp( int new_vip_level_id ){

		int pre_id = new_vip_level_id - 1;

		particsParticles = bumm.transform.Find("stars_part").GetComponent<ParticleSystem>();

		changeColor(new_vip_level_id , particsParticles );

		bumm.transform.Find ("Logo/vip_logo").GetComponent<tk2dSprite> ().SetSprite (vipIdentifier(new_vip_level_id));

		// pre_id is 0 only when the new level is 1, and then no previous logo is shown.
		if (pre_id != 0) {
			pre.transform.Find ("vip_logo").GetComponent<tk2dSprite> ().SetSprite (vipIdentifier (pre_id));
		} else {
			pre.SetActive (false);
		}

		StartCoroutine (showAnimatons());
	}

	IEnumerator showAnimatons(){
		yield return new WaitForSeconds (1.0f);

		bumm.SetActive (true);
		bumm.transform.Find ("stars_part").GetComponent<ParticleSystem> ().Play ();
		bumm.transform.Find ("Logo/vip_logo").GetComponent<Animator> ().SetTrigger ("up");

		pre.SetActive (false);

		yield return new WaitForSeconds (.6f);
		bright.SetActive (true);
	}

	public void initVIP( int vip_level_id){
		currentVipLevel = vip_level_id;
		pre.transform.Find ("vip_logo").GetComponent<tk2dSprite> ().SetSprite (vipIdentifier(vip_level_id));
	}

	/// <summary>
	/// Ids are shifted down by one: 1 gives "vipEmpty", 2 gives "vip1", and 16 gives "vip15". Any
	/// id outside 1 to 16 returns null.
	/// </summary>
	public static string vipIdentifier(int id){
		switch (id - 1) {
		case 0: return "vipEmpty";
		case 1: return "vip1";
		case 2: return "vip2";
		case 3: return "vip3";
		case 4: return "vip4";
		case 5: return "vip5";
		case 6: return "vip6";
		case 7: return "vip7";
		case 8: return "vip8";
		case 9: return "vip9";
		case 10: return "vip10";
		case 11: return "vip11";
		case 12: return "vip12";
		case 13: return "vip13";
		case 14: return "vip14";
		case 15: return "vip15";
		};
		return null;
	}

	/// <summary>
	/// After the shift, levels fall into groups of three: ids 2–4 use colors_pack[0], ids 5–7 use
	/// [1], up to ids 14–16, which use [4]. For example, id 8 becomes 7 and picks [2]. Id 1 and
	/// anything out of range give opaque white. colors_pack needs at least five entries.
	/// </summary>
	Color colorPicker(int id){

		id = id - 1;

		if (id >= 1 && id <= 3) {
			return colors_pack [0];
		} else if (id >= 4 && id <= 6) {
			return colors_pack [1];
		} else if (id >= 7 && id <= 9) {
			return colors_pack [2];
		} else if (id >= 10 && id <= 12) {
			return colors_pack [3];
		} else if (id >= 13 && id <= 15) {
			return colors_pack [4];
		} else {
			return new Color (1f, 1f, 1f, 1f);
		}
	}

	void changeColor( int id , ParticleSystem ps ) {
		var main = ps.main;
		// The picked color is rebuilt from its channels, calling colorPicker once per channel with
		// the same id.
		Color c = new Color ( colorPicker (id).r, colorPicker (id).g, colorPicker (id).b, colorPicker (id).a );

		main.startColor = new ParticleSystem.MinMaxGradient (c);
	}
}
