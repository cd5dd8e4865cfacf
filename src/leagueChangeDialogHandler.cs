/*
 * Fills in and shows a league-change dialog. It stops camera panning and sets the
 * ui_availibility_handler totals to 0.5. It shows the target league's sprite and name from the
 * GameManager's sd tables, then tints and flips an arrow to match the direction of the change.
 */
using UnityEngine;

public class leagueChangeDialogHandler : MonoBehaviour
{
	public GameManager gm;

	void Start()
	{
		this.gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}

	public void showDialog(int toLeague, bool upLeague)
	{
		this.gm.enablePan = false;
		base.GetComponent<ui_availibility_handler>().totalX = 0.5f;
		base.GetComponent<ui_availibility_handler>().totalY = 0.5f;
		// toLeague indexes both leagueSpriteNames and leagueNames, so it must be in range for both
		// arrays.
		int spriteId = base.transform.Find("leagueChangeCurrentLeagueSprite").GetComponent<tk2dSprite>().GetSpriteIdByName(this.gm.sd.leagueSpriteNames[toLeague]);
		base.transform.Find("leagueChangeCurrentLeagueSprite").GetComponent<tk2dSprite>().SetSprite(spriteId);
		base.transform.Find("leagueChangeLeagueName").GetComponent<tk2dTextMesh>().text = this.gm.sd.leagueNames[toLeague];
		
		// Going down gives a red arrow flipped vertically, and going up gives a green arrow with
		// the flip cleared. Both branches set both properties, so a reused dialog never keeps the
		// previous direction.
		if (!upLeague)
		{
			base.transform.Find("arrowLeagueChange").GetComponent<tk2dSprite>().color = Color.red;
			base.transform.Find("arrowLeagueChange").GetComponent<tk2dSprite>().FlipY = true;
		}
		if (upLeague)
		{
			base.transform.Find("arrowLeagueChange").GetComponent<tk2dSprite>().color = Color.green;
			base.transform.Find("arrowLeagueChange").GetComponent<tk2dSprite>().FlipY = false;
		}
	}
}
