/*
 * Shows the victory dialog: a timed run of shield, sword and star sounds and animations, counting
 * figures, the attack chest's star progress and the league logo. showWinDialog activates the
 * object, starts those coroutines and at once destroys the objects in GameManager's enemy woods,
 * buildings and blocks lists. onClicksuicide and onClicksuicide1 reset the battle flags and start
 * cityMaker. After three seconds, cityMaker reactivates the player's city and returns to city
 * mode; the second entry point also advances the tutorial state. The dialog destroys itself at the
 * end of cityMaker.
 */
using System.Collections;
using UnityEngine;

public class WinDialogHandler : MonoBehaviour
{
	public GameObject star1;

	public GameObject star2;

	public GameObject star3;

	public Animator shieldAnimator;

	public Animator sword31Animator;

	public Animator sword32Animator;

	public Animator sword21Animator;

	public Animator sword22Animator;

	public Animator sword11Animator;

	public Animator sword12Animator;

	public AudioClip starHit;

	public AudioClip shieldHit;

	public AudioClip sword1;

	public void showWinDialog(int stars, int gold, int oil, int cup, int league_gold, int league_oil, int leagueId, int percent, bool shards, int speed = 4, bool tutorial = false)
	{
		GameManager.Instance.removeAllBulletsAndThrowers();
		// Activation must come before the playThis and showStars calls, since coroutines cannot
		// start on an inactive object.
		base.gameObject.SetActive(true);
		// The sound timeline in seconds is shieldHit at 0, sword1 at 0.4, 0.585 and 0.68, and win
		// at 0.88.
		playThis("shieldHit");
		playThis("sword1", 0.4f);
		playThis("sword1", 0.585f);
		playThis("sword1", 0.68f);
		playThis("win", 0.88f);
		showStars(stars);
		setAchievements(gold, oil, cup, league_gold, league_oil, speed, percent, stars, shards, tutorial);
		setLeagueLogo(leagueId);
		GameManager instance = GameManager.Instance;
		// Enemy objects are cleared here, so this class's cityMaker only has to reactivate the
		// player's objects.
		if (instance.enemyWoods.Count > 0)
		{
			for (int i = 0; i < instance.enemyWoods.Count; i++)
			{
				Object.Destroy(instance.enemyWoods[i]);
			}
			instance.enemyWoods.Clear();
		}
		if (instance.enemyBuildings.Count > 0)
		{
			for (int j = 0; j < instance.enemyBuildings.Count; j++)
			{
				Object.Destroy(instance.enemyBuildings[j]);
			}
			instance.enemyBuildings.Clear();
		}
		if (instance.enemyBlocks.Count > 0)
		{
			for (int k = 0; k < instance.enemyBlocks.Count; k++)
			{
				Object.Destroy(instance.enemyBlocks[k]);
			}
			instance.enemyBlocks.Clear();
		}
	}

	private void showStars(int count)
	{
		StartCoroutine(show(count));
	}

	private void shake()
	{
		shieldAnimator.SetTrigger("StarIsComing");
		sword31Animator.SetTrigger("StarIsComing");
		sword32Animator.SetTrigger("StarIsComing");
		sword21Animator.SetTrigger("StarIsComing");
		sword22Animator.SetTrigger("StarIsComing");
		sword11Animator.SetTrigger("StarIsComing");
		sword12Animator.SetTrigger("StarIsComing");
	}

	private IEnumerator show(int count)
	{
		// The first star appears after 1.2 seconds for any count, and each further star follows
		// 0.6 seconds later. Count 3 therefore shows stars at 1.2, 1.8 and 2.4 seconds, each with
		// a hit sound and the StarIsComing trigger on the shield and six swords.
		yield return new WaitForSeconds(1.2f);
		star1.SetActive(true);
		playThis("starHit");
		shake();
		yield return new WaitForSeconds(0.6f);
		if (count > 1)
		{
			star2.SetActive(true);
			playThis("starHit");
			shake();
			yield return new WaitForSeconds(0.6f);
		}
		if (count == 3)
		{
			star3.SetActive(true);
			playThis("starHit");
			shake();
		}
	}

	private void setLeagueLogo(int leagueId)
	{
		// leagueId indexes GameManager's leagueSpriteNames directly, so it must be a valid index
		// into that list.
		base.transform.Find("paper/Content/League Achievements/league_logo").GetComponent<tk2dSprite>().SetSprite(base.transform.Find("paper/Content/League Achievements/league_logo").GetComponent<tk2dSprite>().GetSpriteIdByName(GameManager.Instance.sd.leagueSpriteNames[leagueId]));
	}

	private void setAchievements(int gold, int oil, int cup, int league_gold, int league_oil, int speed, int percent, int stars, bool shards, bool tutorial = false)
	{
		if (!shards)
		{
			Transform shardChest = base.transform.Find("paper/Content/Achievements/shardChest");
			// Destroy is deferred to the end of the frame, so removing children while iterating
			// the transform does not disturb the loop.
			foreach (Transform t in shardChest)
			{
				Object.Destroy(t.gameObject);
			}
		}
		// During cooldown the chest count is reset to 0 and the remaining time is shown. Otherwise
		// the battle's stars are added, except in the tutorial.
		if (RewardManager.Instance.inCoolDown)
		{
			RewardManager.Instance.attackChestNumber = 0;
			base.transform.Find("paper/Content/Achievements/attackChest/sprite").GetComponent<tk2dSprite>().spriteId = 16;
			base.transform.Find("paper/Content/Achievements/attackChest/coolDown").GetComponent<tk2dTextMesh>().text = GameManager.Instance.stilizeTime(RewardManager.Instance.coolDownTimer, false);
		}
		else
		{
			RewardManager.Instance.attackChestNumber += ((!tutorial) ? stars : 0);
			base.transform.Find("paper/Content/Achievements/attackChest/sprite").GetComponent<tk2dSprite>().spriteId = 12;
			base.transform.Find("paper/Content/Achievements/attackChest/coolDown").GetComponent<tk2dTextMesh>().text = string.Empty;
		}
		// The count is capped at 20 and drives the fill bar. For example, 15 stars gives "15/20"
		// and a cutoff of (20 - 15) / 20 = 0.25, while 20 stars gives 0 and 0 stars gives 1.
		RewardManager.Instance.attackChestNumber = Mathf.Min(20, RewardManager.Instance.attackChestNumber);
		base.transform.Find("paper/Content/Achievements/attackChest/stars_count/stars_gained").GetComponent<tk2dTextMesh>().text = RewardManager.Instance.attackChestNumber + "/20";
		float cutOff = (float)(20 - RewardManager.Instance.attackChestNumber) / 20f;
		base.transform.Find("paper/Content/Achievements/attackChest/Fill Bar").GetComponent<SpriteRenderer>().material.SetFloat("_Cutoff", cutOff);
		enumAchievements("paper/Content/Achievements/Container/gold_gained", gold, speed);
		enumAchievements("paper/Content/Achievements/Container/percent", percent, speed, "%");
		enumAchievements("paper/Content/Achievements/Container2/oil_gained", oil, speed);
		enumAchievements("paper/Content/Achievements/Container3/cup_gained", cup, speed);
		enumAchievements("paper/Content/League Achievements/Gold/league_gold_gained", league_gold, speed);
		enumAchievements("paper/Content/League Achievements/Oil/league_oil_gained", league_oil, speed);
	}

	private void enumAchievements(string objName, int gold, int speed, string percent = "")
	{
		StartCoroutine(enumAchieves(gold, base.transform.Find(objName).GetComponent<tk2dTextMesh>(), speed, percent));
	}

	private IEnumerator enumAchieves(int count, tk2dTextMesh text, float duration, string percent)
	{
		float elapsedTime = 0f;
		while (elapsedTime < duration)
		{
			// This uses the same clamped count-up as the defeat dialog: the full value is reached
			// at a quarter of duration, with the suffix string appended ("%" for the percent
			// field).
			text.text = Mathf.FloorToInt(Mathf.Lerp(0f, count, elapsedTime * 4f / duration)).ToString() + percent;
			elapsedTime += Time.deltaTime;
			yield return null;
		}
	}

	private void playThis(string clip, float delay = 0f)
	{
		StartCoroutine(playDelayed(clip, delay));
	}

	private IEnumerator playDelayed(string clip, float delay)
	{
		yield return new WaitForSeconds(delay);
		Camera.main.GetComponent<soundHandler>().runEffect(clip);
	}

	public void onClicksuicide()
	{
		GameManager instance = GameManager.Instance;
		instance.visitMode = false;
		instance.enablePan = true;
		instance.cameraSetting.enabled = true;
		instance.dark = false;
		instance.targetToTowerSky();
		instance.cloudOn();
		instance.attackMode = false;
		instance.battleMode = false;
		StartCoroutine(cityMaker());
	}

	public void onClicksuicide1()
	{
		GameManager instance = GameManager.Instance;
		instance.visitMode = false;
		instance.enablePan = true;
		instance.cameraSetting.enabled = true;
		instance.dark = false;
		instance.targetToTowerSky();
		instance.cloudOn();
		instance.attackMode = false;
		instance.battleMode = false;
		StartCoroutine(cityMaker(true));
	}

	private IEnumerator cityMaker(bool tutorial = false)
	{
		yield return new WaitForSeconds(3f);
		GameManager gm = GameManager.Instance;
		StartCoroutine(gm.sendGetWeaponsRequest());
		for (int i = 0; i < gm.woods.Count; i++)
		{
			gm.woods[i].SetActive(true);
		}
		System.Collections.Generic.List<GameObject> newBuildings = new System.Collections.Generic.List<GameObject>();
		for (int j = 0; j < gm.buildings.Count; j++)
		{
			// An entry that throws on SetActive, whether null or destroyed, is left out of the
			// rebuilt buildings list.
			try
			{
				gm.buildings[j].SetActive(true);
				newBuildings.Add(gm.buildings[j]);
			}
			catch (System.Exception)
			{
			}
		}
		gm.buildings = newBuildings;
		for (int k = 0; k < gm.blocks.Count; k++)
		{
			gm.blocks[k].SetActive(true);
		}
		gm.goToCityMode(true);
		gm.cloudOff();
		// The league-up dialog coroutine is started on this component once city mode is restored.
		if (BattleManager.Instance.isLeagueUp)
		{
			StartCoroutine(BattleManager.Instance.showLeagueUpDialog());
		}
		yield return new WaitForSeconds(0.25f);
		// For the tutorial, the state is advanced and handled 0.25 seconds after the city returns,
		// and the dialog destroys itself 0.1 seconds later.
		if (tutorial)
		{
			TutorialManager.Instance.state++;
			TutorialManager.Instance.tutorialStateHandler();
		}
		yield return new WaitForSeconds(0.1f);
		Object.Destroy(base.gameObject);
	}
}
