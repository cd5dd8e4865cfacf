/*
 * Shows the defeat dialog after a battle, plays its sounds and counts the gold, oil, percent and
 * lost-cup figures up from zero on its text meshes. showDefeatDialog must run first, since it
 * activates the object that hosts every coroutine here. onClicksuicide resets the GameManager's
 * battle flags and starts cityMaker. After three seconds, cityMaker destroys the enemy woods,
 * buildings and blocks, reactivates the player's own objects, returns to city mode and destroys
 * this dialog.
 */
using System.Collections;
using UnityEngine;

public class DefeatDialogHandler : MonoBehaviour
{
	public AudioClip defeatSFX;

	public void showDefeatDialog(int stars, int gold, int oil, int cup, int percent, int speed = 4)
	{
		GameManager.Instance.removeAllBulletsAndThrowers();
		// Activation must come before playThis and setAchievements, because Unity will not start
		// coroutines on an inactive GameObject.
		base.gameObject.SetActive(true);
		playThis("defeatSFX");
		GameManager.Instance.battleMode = false;
		Camera.main.GetComponent<soundHandler>().runEffect("lose");
		setAchievements(gold, oil, cup, speed, percent);
	}

	private void setAchievements(int gold, int oil, int cup, int speed, int percent)
	{
		enumAchievements("paper/Content/Achievements/Container/gold_gained", gold, speed);
		enumAchievements("paper/Content/Achievements/Container/percent", percent, speed, true);
		enumAchievements("paper/Content/Achievements/Container2/oil_gained", oil, speed);
		// The cup figure is negated so the count runs down from 0; for example, cup 30 ends at
		// -30.
		enumAchievements("paper/Content/Achievements/Container3/cup_gained", -cup, speed);
	}

	private void enumAchievements(string objName, int gold, int speed, bool percent = false)
	{
		StartCoroutine(enumAchieves(gold, base.transform.Find(objName).GetComponent<tk2dTextMesh>(), speed, percent));
	}

	private IEnumerator enumAchieves(int count, tk2dTextMesh text, float duration, bool percent)
	{
		float elapsedTime = 0f;
		while (elapsedTime < duration)
		{
			// Lerp clamps its fraction to 1, so the figure reaches count at a quarter of duration
			// and then holds; with speed 4 it is full after one second. A duration of 0 skips the
			// loop and leaves the text unchanged.
			text.text = Mathf.FloorToInt(Mathf.Lerp(0f, count, elapsedTime * 4f / duration)).ToString() + ((!percent) ? string.Empty : "%");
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

	private IEnumerator cityMaker()
	{
		yield return new WaitForSeconds(3f);
		GameManager gm = GameManager.Instance;
		StartCoroutine(gm.sendGetWeaponsRequest());
		if (gm.enemyWoods.Count > 0)
		{
			for (int j = 0; j < gm.enemyWoods.Count; j++)
			{
				Object.Destroy(gm.enemyWoods[j]);
			}
			gm.enemyWoods.Clear();
		}
		if (gm.enemyBuildings.Count > 0)
		{
			for (int k = 0; k < gm.enemyBuildings.Count; k++)
			{
				Object.Destroy(gm.enemyBuildings[k]);
			}
			gm.enemyBuildings.Clear();
		}
		if (gm.enemyBlocks.Count > 0)
		{
			for (int i = 0; i < gm.enemyBlocks.Count; i++)
			{
				Object.Destroy(gm.enemyBlocks[i]);
			}
			gm.enemyBlocks.Clear();
		}
		for (int l = 0; l < gm.woods.Count; l++)
		{
			gm.woods[l].SetActive(true);
		}
		System.Collections.Generic.List<GameObject> newBuildings = new System.Collections.Generic.List<GameObject>();
		for (int m = 0; m < gm.buildings.Count; m++)
		{
			// A null or destroyed entry throws here and is skipped, so the rebuilt list keeps only
			// the buildings that could be reactivated.
			try
			{
				gm.buildings[m].SetActive(true);
				newBuildings.Add(gm.buildings[m]);
			}
			catch (System.Exception)
			{
			}
		}
		gm.buildings = newBuildings;
		for (int n = 0; n < gm.blocks.Count; n++)
		{
			gm.blocks[n].SetActive(true);
		}
		gm.goToCityMode(true);
		gm.cloudOff();
		// Destroying the dialog also ends this coroutine, so it comes last.
		Object.Destroy(base.gameObject);
	}
}
