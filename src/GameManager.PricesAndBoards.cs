/*
 * Prices gem purchases by linear interpolation between the tier tables in sd, sets the resource
 * bars, and builds the leaderboard, news board and message board by stacking prefab rows under a
 * scrollable area. The nickname, invite-code and e-mail dialogs all finish in
 * sendSetNickNameRequest, each with a different selector string. Tower planks live in
 * playerTowerObj.woodsPosition: edits change that list first, then refreshwoods redraws, and
 * material changes are also sent over the WebSocket. On resume, the seconds spent paused are
 * subtracted from building timers, and a fixed-step check exits after four hours of play.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;
using System;
using System.Text.RegularExpressions;
using System.Collections;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Swaps the two objects' positions only when their order is wrong, so repeated calls leave
	/// them in place. With gem true the make button ends up to the right of the gem parent; with
	/// false it ends up to the left.
	/// </summary>
	public void switchWeaponMakeButtonToGem(bool gem)
	{
		if (gem)
		{
			if (GameObject.Find("startMakeWeponsButton").transform.position.x <
			    GameObject.Find("gemToFinishWeaponParent").transform.position.x)
			{
				var v = GameObject.Find("startMakeWeponsButton").transform.position;
				GameObject.Find("startMakeWeponsButton").transform.position =
					GameObject.Find("gemToFinishWeaponParent").transform.position;
				GameObject.Find("gemToFinishWeaponParent").transform.position = v;
			}
		}
		else
		{
			if (GameObject.Find("startMakeWeponsButton").transform.position.x >
			    GameObject.Find("gemToFinishWeaponParent").transform.position.x)
			{
				var v = GameObject.Find("startMakeWeponsButton").transform.position;
				GameObject.Find("startMakeWeponsButton").transform.position =
					GameObject.Find("gemToFinishWeaponParent").transform.position;
				GameObject.Find("gemToFinishWeaponParent").transform.position = v;
			}
		}
	}

	public void sendCancellWeapon()
	{
		WebServiceUtil.sendCancellWeapon(this, activeBarracksDialog);
	}

	public void sendAddGemByCafeRequest(string sku, string token)
	{
		// The loading toast is shown before the request so the player sees progress while
		// WebServiceUtil handles the purchase token.
		showToastLoading();
		Debug.Log("cal2" + sku);
		Debug.Log(this);
		WebServiceUtil.sendAddGemByCafeRequest(this, sku, token);
	}

	public void sendAddGemByGoogleRequest(string sku, string token)
	{
		showToastLoading();
		Debug.Log("cal2" + sku);
		Debug.Log(this);
		WebServiceUtil.sendAddGemByGoogleRequest(this, sku, token);
	}


	public void setSplashBar(float now)
	{
		// The bar receives the complement of the input, e.g. 30 becomes 70.
		now = 100 - now;
		GameObject.Find("splash_bar").GetComponent<barHandler>().now = now;
	}

	public void setGoldBar()
	{
		// Both maxima are clamped to at least 1, so with no storage built the bars still get a
		// nonzero maximum.
		int max = Mathf.Max(getMaxGoldCapacity(), 1);
		int maxO = Mathf.Max(1, getMaxOilCapacity());
		// Like the splash bar, the bar gets the remaining room rather than the amount held: with
		// max 5000 and 1200 gold, now is 5000 - 1200 + 1 = 3801.
		GameObject.Find("gold_bar").GetComponent<barHandler>().now = max - currentGold + 1;
		GameObject.Find("gold_bar").GetComponent<barHandler>().setMax(max, false);
		GameObject.Find("oil_bar").GetComponent<barHandler>().now = maxO - currentOil + 1;
		GameObject.Find("oil_bar").GetComponent<barHandler>().setMax(maxO, false);
	}

	public int getMaxGoldCapacity()
	{
		var max = 0;
		// Level 0 storages are skipped. Any other level indexes GoldStorageSDs directly, so each
		// level must be a valid index there.
		for (var i = 0; i < GoldStorageLevels.Length; i++)
		{
			if (GoldStorageLevels[i] > 0)
			{
				max += patchManager.GoldStorageSDs[GoldStorageLevels[i]].goldCapacity;
			}
		}

		return max;
	}

	public int getMaxOilCapacity()
	{
		var max = 0;
		for (var i = 0; i < OilStorageLevels.Length; i++)
		{
			if (OilStorageLevels[i] > 0)
			{
				max += patchManager.OilStorageSDs[OilStorageLevels[i]].oilCapacity;
			}
		}

		return max;
	}

	/// <summary>
	/// timesForGem must be ascending and parallel to gemsForTime. Values at or below the first
	/// tier, including zero or negative times, cost the first tier's gems. Values at or past the
	/// last tier cost the last tier's gems. Anything between is interpolated by getGemByTime.
	/// </summary>
	public int getRequiredGemForTime(int neededTime)
	{
		var res = 0;
		if (neededTime <= sd.timesForGem[0])
		{
			res = sd.gemsForTime[0];
		}
		else if (neededTime >= sd.timesForGem[sd.timesForGem.Length - 1])
		{
			res = sd.gemsForTime[sd.gemsForTime.Length - 1];
		}
		else
		{
			// Finds the first tier whose threshold reaches neededTime: an exact hit uses that
			// tier's price, otherwise the price is interpolated between tier i-1 and tier i.
			for (var i = 1; i < sd.gemsForTime.Length; i++)
			{
				if (neededTime == sd.timesForGem[i])
				{
					res = sd.gemsForTime[i];
					break;
				}

				if (neededTime < sd.timesForGem[i])
				{
					res = getGemByTime(neededTime, sd.timesForGem[i - 1], sd.timesForGem[i], sd.gemsForTime[i - 1],
						sd.gemsForTime[i]);
					break;
				}
			}
		}

		return res;
	}

	public int getRequiredGemForGold(int neededGold)
	{
		// Unlike the time pricing, a non-positive amount costs nothing. Any positive amount up to
		// the first tier costs that tier's full price.
		if (neededGold <= 0) return 0;
		var res = 0;
		if (neededGold <= sd.goldsForGem[0])
		{
			res = sd.gemsForGold[0];
		}
		else if (neededGold >= sd.goldsForGem[sd.goldsForGem.Length - 1])
		{
			res = sd.gemsForGold[sd.gemsForGold.Length - 1];
		}
		else
		{
			for (var i = 1; i < sd.gemsForGold.Length; i++)
			{
				if (neededGold == sd.goldsForGem[i])
				{
					res = sd.gemsForGold[i];
					break;
				}

				if (neededGold < sd.goldsForGem[i])
				{
					res = getGemByMoney(neededGold, sd.goldsForGem[i - 1], sd.goldsForGem[i], sd.gemsForGold[i - 1],
						sd.gemsForGold[i]);
					break;
				}
			}
		}

		return res;
	}

	public int getRequiredGemForOil(int neededGold)
	{
		// Same scheme as gold: thresholds come from oilsForGem and prices from the gemsForGold
		// table, so both tables must have the same length.
		if (neededGold <= 0) return 0;
		var res = 0;
		if (neededGold <= sd.oilsForGem[0])
		{
			res = sd.gemsForGold[0];
		}
		else if (neededGold >= sd.oilsForGem[sd.oilsForGem.Length - 1])
		{
			res = sd.gemsForGold[sd.gemsForGold.Length - 1];
		}
		else
		{
			for (var i = 1; i < sd.gemsForGold.Length; i++)
			{
				if (neededGold == sd.oilsForGem[i])
				{
					res = sd.gemsForGold[i];
					break;
				}

				if (neededGold < sd.oilsForGem[i])
				{
					res = getGemByMoney(neededGold, sd.oilsForGem[i - 1], sd.oilsForGem[i], sd.gemsForGold[i - 1],
						sd.gemsForGold[i]);
					break;
				}
			}
		}

		return res;
	}

	private int getGemByTime(int timeInSec, int timeLB, int timeUB, int gemLB, int gemUB)
	{
		// Linear interpolation. Dividing the tier width by the gem span gives seconds per gem; the
		// offset into the tier divided by that, plus gemLB, is rounded. Example: 150 s between
		// tiers 100 and 200 priced 10 and 20 gives (50 / (100 / 10)) + 10 = 15.
		return (int) Mathf.Round((timeInSec - timeLB) / ((timeUB - timeLB) / ((float) gemUB - (float) gemLB)) + gemLB);
	}

	private int getGemByMoney(int neededMoney, int goldLB, int goldUB, int gemLB, int gemUB)
	{
		// Same interpolation over resource amounts: 1500 gold between tiers 1000 and 3000 priced 5
		// and 15 gives (500 / (2000 / 10)) + 5 = 7.5, which Mathf.Round turns into an int.
		return (int) Mathf.Round((neededMoney - goldLB) / ((goldUB - goldLB) / ((float) gemUB - (float) gemLB)) + gemLB);
	}

	public void ShowNickNameDialog()
	{
		// Darkens the screen and disables panning while the dialog is open.
		dark = true;
		enablePan = false;
		GameObject.Find("inputDialog").GetComponent<InputDialogHandler>()
			.showDialog(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.your_name, false),
				delegate(string inputString)
				{
					// In the editor the typed text is ignored and a fixed test name is used
					// instead.
					if (!Application.isEditor)
					{
						nickName = inputString;
					}
					else
					{
						nickName = "Editor_test";
					}

					// An empty name reopens the dialog, so no request is sent until a name is
					// entered.
					if (string.IsNullOrEmpty(nickName))
					{
						ShowNickNameDialog();
					}
					else
					{
						Debug.Log("sylerio");
						// The selector "name" tells the shared request which field was set; the
						// other dialogs pass "adv" and "email".
						sendSetNickNameRequest("name");
					}
				});
	}


	public void ShowAdvisingCodeDialog()
	{
		dark = true;
		enablePan = false;
		GameObject.Find("inputDialog").GetComponent<InputDialogHandler>()
			.showDialog(LanguageManager.Instance.IsRTL() ? "کد معرف شما ؟" : "Invite Code ?",
				delegate(string inputString)
				{
					// The invite code is not checked, so an empty code is sent as well.
					adviserCode = inputString;
					sendSetNickNameRequest("adv");
				});
	}


	public void ShowEmailDialog()
	{
		dark = true;
		enablePan = false;
		GameObject.Find("inputDialog").GetComponent<InputDialogHandler>()
			.showDialog(LanguageManager.Instance.IsRTL() ? "ایمیل شما ؟" : "Your E-Mail?",
				delegate(string inputString)
				{
					email = inputString;
					if (!Regex.IsMatch(email, @"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$"))
					{
						showToast(LanguageManager.Instance.IsRTL()
							? "ایمیل وارد شده معتبر نیست"
							: "Invalid Email Address", true);
						// A rejected address is cleared and no request is sent.
						email = string.Empty;
						return;
					}

					sendSetNickNameRequest("email");
				});
	}

	private void showExitDialog()
	{
		enablePan = false;
		dark = true;
		var ua = GameObject.Find("exitDialog").GetComponent<ui_availibility_handler>();
		// Shows the dialog by placing it at the middle of the screen in relative coordinates (0.5,
		// 0.5).
		ua.totalPosition = true;
		ua.totalX = 0.5f;
		ua.totalY = 0.5f;
	}

	/// <summary>
	/// Clears the singletons and destroys this manager object, which DontDestroyOnLoad keeps, before
	/// reloading the scene. Otherwise the reloaded scene would find the old instances and keep their
	/// state.
	/// </summary>
	public void ResetGame()
	{
		Instance.enablePan = true;
		instance = null;
		WebSocketManager.removeInstance();
		LanguageManager.removeInstance();
		BlockForgeHandler.removeInstance();
		// Destroy takes effect at the end of the frame, so the scene load is requested in the same
		// call after the object has been marked.
		Destroy(gameObject);
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// Pausing records when the app left. Resuming adjusts timers only while an ad is being
		// watched or in tutorial or battle mode; otherwise nothing changes here.
		if (pauseStatus)
			tapsellStartTime = DateTime.Now;
		else if (tapsellWatching || toutorialMode || battleMode)
		{
			tapsellWatching = false;
			sendGetDailyMissionsRequest();
			// Whole seconds spent away. Each active timer loses them, clamped at zero: paused 90 s
			// with labTimer at 60 leaves labTimer at 0.
			var passed = (int) (DateTime.Now - tapsellStartTime).TotalSeconds;
			Debug.LogError(Time.time + "::" + passed + "::" + tapsellStartTime);
			// Two barracks slots and five gold mine slots are checked. Only entries whose
			// BuildingUpdate flag is set count down.
			for (var i = 0; i < 2; i++)
				if (BuildingUpdate[BuildingHandler.BuildingTypes.barracks][i])
					barracksTimer[i] = Mathf.Max(0, barracksTimer[i] - passed);
			if (BuildingUpdate[BuildingHandler.BuildingTypes.townHall][0])
				townHallTimer = Mathf.Max(0, townHallTimer - passed);
			if (BuildingUpdate[BuildingHandler.BuildingTypes.lab][0])
				labTimer = Mathf.Max(0, labTimer - passed);
			for (var i = 0; i < 5; i++)
				if (BuildingUpdate[BuildingHandler.BuildingTypes.goldMine][i])
					goldMineTimer[i] = Mathf.Max(0, goldMineTimer[i] - passed);
			if (shieldTimer > 0)
				shieldTimer = Mathf.Max(0, shieldTimer - passed);
			if (coolDownTimer > 0)
				coolDownTimer = Mathf.Max(0, coolDownTimer - passed);
		}
	}

	public void darken()
	{
	}

	public void lighten()
	{
	}


	private void Update()
	{
		// Keyboard shortcuts: C fetches chests, Escape (also the Android back button) opens the
		// exit dialog, A shows the level-up dialog for the current level, and Q starts the weapons
		// request coroutine.
		if (Input.GetKeyDown(KeyCode.C))
		{
			sendGetChestsRequest();
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			showExitDialog();
		}

		if (Input.GetKeyDown(KeyCode.A))
		{
			RewardManager.Instance.showLevelUpDialog(currentLevel);
		}

		if (Input.GetKeyDown(KeyCode.Q))
		{
			StartCoroutine(sendGetWeaponsRequest());
		}
	}

	private void FixedUpdate()
	{
		// 4 * 60 * 60 = 14400 seconds since the level loaded; this is checked every fixed step.
		if (Time.timeSinceLevelLoad > 4 * 60 * 60)
			exit();
	}

	public void removeLastWoodFromTowerFile()
	{
		// The list must hold at least one plank, since the index is Count - 1.
		var len = playerTowerObj.woodsPosition.Count - 1;
		playerTowerObj.woodsPosition.RemoveAt(len);
	}

	/// <summary>
	/// A plank matches if its ends equal the given endpoints, so a plank is found whichever way
	/// round its ends are passed. Only the first match is removed.
	/// </summary>
	public void removeWoodFromTowerFile(int x1, int y1, int x2, int y2)
	{
		for (var i = 0; i < playerTowerObj.woodsPosition.Count; i++)
		{
			var x = playerTowerObj.woodsPosition[i];
			if ((x.startX == x1 && x.startY == y1 && x.endX == x2 && x.endY == y2) || (x.startX == x2 && x.startY == y2 && x.endX == x1 && x.endY == y1))
			{
				playerTowerObj.woodsPosition.RemoveAt(i);
				break;
			}
		}

		// The view is refreshed even when no plank matched.
		refreshwoods(false);
	}


	/// <summary>
	/// Changes the model list first, then sends a CHANGE_PLUNK request with endpoints converted by
	/// convertXYtoIntPos. With send false only the list and the view change, and no message goes
	/// out.
	/// </summary>
	public void changeMaterialOfSelectedToThis(woodSelfManager wsm, int x1, int y1, int x2, int y2, int mat,
		bool send = true)
	{
		for (var i = 0; i < playerTowerObj.woodsPosition.Count; i++)
		{
			var x = playerTowerObj.woodsPosition[i];
			if ((x.startX == x1 && x.startY == y1 && x.endX == x2 && x.endY == y2) || (x.startX == x2 && x.startY == y2 && x.endX == x1 && x.endY == y1))
			{
				var old = playerTowerObj.woodsPosition[i].material;
				playerTowerObj.woodsPosition[i].material = mat;
				var cmrpr = new AddChangeMoveRemovePlunkRequest();
				cmrpr.command = (int)WebSocketCommand.Command.CHANGE_PLUNK;
				cmrpr.startPosition = convertXYtoIntPos(x1, y1);
				cmrpr.endPosition = convertXYtoIntPos(x2, y2);
				cmrpr.plunkType = mat;
				if (send)
					WebSocketManager.Instance.ConvertToMsgPckAndSend(cmrpr, null, delegate
					{
						makeWood(mat, x1, y1, x2, y2, wsm.start, wsm.end);
						wsm.tag = "removed_wood";
						Destroy(wsm.gameObject);
					}, delegate { changeMaterialOfSelectedToThis(wsm, x1, y1, x2, y2, old, false); });
				break;
			}
		}

		refreshwoods(false);
	}

	public void makeWood(int mat, int x1, int y1, int x2, int y2, Vector2 start, Vector2 end)
	{
		// mat indexes the materials prefab array. Indexes 0–4 also get the matching level manager
		// set from matLevels; any other index gets no level update.
		var currentmyWood = Instantiate(materials[mat], transform.position, Quaternion.Euler(0, 0, 0));
		switch (mat)
		{
			case 0:
				currentmyWood.GetComponentInChildren<woodLevelManager>().updateByLevel(matLevels[0]);
				break;
			case 1:
				currentmyWood.GetComponentInChildren<stoneLevelManager>().updateByLevel(matLevels[1]);
				break;
			case 2:
				currentmyWood.GetComponentInChildren<metalLevelManager>().updateByLevel(matLevels[2]);
				break;
			case 3:
				currentmyWood.GetComponentInChildren<blueDiamondLevelManager>().updateByLevel(matLevels[3]);
				break;
			case 4:
				currentmyWood.GetComponentInChildren<redDiamondLevelManager>().updateByLevel(matLevels[4]);
				break;
		}

		currentmyWood.GetComponent<woodSelfManager>().start = start;
		currentmyWood.GetComponent<woodSelfManager>().end = end;
		currentmyWood.GetComponent<woodSelfManager>().size = 5f;
		currentmyWood.GetComponent<woodSelfManager>().intX1 = x1;
		currentmyWood.GetComponent<woodSelfManager>().intY1 = y1;
		currentmyWood.GetComponent<woodSelfManager>().intX2 = x2;
		currentmyWood.GetComponent<woodSelfManager>().intY2 = y2;
		// Physics is turned off so the placed plank stays where it is put instead of falling.
		currentmyWood.GetComponent<Rigidbody2D>().simulated = false;
		currentmyWood.transform.SetParent(towerParent.transform);
		currentmyWood.tag = "madeWood";
	}

	private int getSpriteIdByLeague(int i)
	{
		// Leagues below 2 share one fixed sprite id; higher leagues look their sprite up by name
		// in sd.leagueSpriteNames.
		if (i < 2) return 16;
		return GameObject.Find("leagueSprite").GetComponent<tk2dSprite>().GetSpriteIdByName(sd.leagueSpriteNames[i]);
	}

	/// <summary>
	/// The panels without the c prefix show the next league (leagueLevel + 1) and the c-prefixed
	/// ones show the current league, so leagueLevel + 1 must be a valid index in every league
	/// table.
	/// </summary>
	public void showLeaderBoard(LeaderBoardPlayer[] players)
	{
		GameObject.Find("leaderBoeardLeagueSprite").GetComponent<tk2dSprite>()
			.SetSprite(getSpriteIdByLeague(leagueLevel + 1));
		GameObject.Find("leaderBoardLeagueName").GetComponent<tk2dTextMesh>().text =
			LanguageManager.Instance.IsRTL() ? sd.leagueNames[leagueLevel + 1] : sd.leagueNamesEN[leagueLevel + 1];
		GameObject.Find("leaderBoardLeagueRange").GetComponent<tk2dTextMesh>().text =
			sd.trophyMinimum[leagueLevel + 1] + "-" + sd.trophyMaximum[leagueLevel + 1];
		GameObject.Find("leadreBoardLeagueuGold").GetComponent<tk2dTextMesh>().text =
			PatchManager.Instance.leagueSDs[leagueLevel + 1].maxGoldBonus + "";
		GameObject.Find("leadreBoardLeagueuOil").GetComponent<tk2dTextMesh>().text =
			PatchManager.Instance.leagueSDs[leagueLevel + 1].maxOilBonus + "";
		GameObject.Find("cleaderBoeardLeagueSprite").GetComponent<tk2dSprite>()
			.SetSprite(getSpriteIdByLeague(leagueLevel));
		if (LanguageManager.Instance.IsRTL())
			GameObject.Find("cleaderBoardLeagueName").GetComponent<tk2dTextMesh>().text = sd.leagueNames[leagueLevel];
		else
			GameObject.Find("cleaderBoardLeagueName").GetComponent<tk2dTextMesh>().text = sd.leagueNamesEN[leagueLevel];
		GameObject.Find("cleaderBoardLeagueRange").GetComponent<tk2dTextMesh>().text =
			sd.trophyMinimum[leagueLevel] + "-" + sd.trophyMaximum[leagueLevel];
		GameObject.Find("cleadreBoardLeagueuGold").GetComponent<tk2dTextMesh>().text =
			PatchManager.Instance.leagueSDs[leagueLevel].maxGoldBonus + "";
		GameObject.Find("cleadreBoardLeagueuOil").GetComponent<tk2dTextMesh>().text =
			PatchManager.Instance.leagueSDs[leagueLevel].maxOilBonus + "";

		// Old rows are destroyed and the scroll length reset before rebuilding, so repeated calls
		// do not stack rows.
		foreach (var x in GameObject.FindGameObjectsWithTag("leader_item")) Destroy(x.gameObject);
		leaderPos.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength = 0;

		var curr = new Vector3(leaderPos.position.x, leaderPos.position.y, 488f);
		for (var i = 0; i < players.Length; i++)
		{
			var player = players[i];
			// Entries with a non-positive id are drawn with the leaderBoardItemtridot prefab and
			// carry no data. Every row, real or not, moves the next one down 10 units and adds 10
			// to the scroll length.
			if (player.id > 0)
			{
				var temp = Instantiate(leaderBoardItem, curr, Quaternion.Euler(new Vector3(0, 0, 0)));
				temp.transform.SetParent(leaderPos);
				temp.transform.Find("lnick").GetComponent<tk2dTextMesh>().text =
					PersianParser.FixedPersian(player.name);
				temp.transform.Find("lrate").GetComponent<tk2dTextMesh>().text = player.rating;
				temp.transform.Find("llevel").GetComponent<tk2dTextMesh>().text = player.level;
				temp.transform.Find("lpos").GetComponent<tk2dTextMesh>().text = "." + player.pos;
				temp.transform.Find("avatar").GetComponent<tk2dSprite>()
					.SetSprite(PatchManager.Instance.getAvatarSpriteId(
						temp.transform.Find("avatar").GetComponent<tk2dSprite>(), player.avatarId));
				temp.tag = "leader_item";
				// The player's own row gets a green-tinted background.
				if (player.id == playerId)
					temp.transform.Find("back").GetComponent<tk2dSlicedSprite>().color = new Color32(190, 255, 88, 255);
			}
			else
			{
				var temp = Instantiate(leaderBoardItemtridot, curr, Quaternion.Euler(new Vector3(0, 0, 0)));
				temp.transform.SetParent(leaderPos);
				temp.tag = "leader_item";
			}

			curr = new Vector3(curr.x, curr.y - 10, 488f);
			leaderPos.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength += 10;
		}


		GameObject.Find("InterfaceManager").GetComponent<displayMenu>().showLeaderBoardDialog();
	}

	public void initiateNewsBoard(ArrayList messages)
	{
		removeAllShowingMessages();
		messagesPos.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength = 0;

		var curr = new Vector3(messagesPos.position.x, messagesPos.position.y, 488f);
		for (var i = 0; i < messages.Count; i++)
		{
			var m = messages[i] as message;
			var temp = Instantiate(newsItem, curr, Quaternion.Euler(new Vector3(0, 0, 0)));
			temp.transform.SetParent(messagesPos);
			// The image loads asynchronously, and the body is moved down 25 units to leave room
			// for it.
			if (!string.IsNullOrEmpty(m.imgurl))
			{
				StartCoroutine(setImageForNew(m.imgurl, temp));
				temp.transform.Find("body").Translate(new Vector3(0, -25, 0));
			}
			else
			{
				temp.transform.Find("pic").gameObject.SetActive(false);
			}

			temp.transform.Find("title").GetComponent<tk2dTextMesh>().text =
				LanguageManager.Instance.IsRTL() ? PersianParser.FixedPersian(m.title) : m.title;
			var body = LanguageManager.Instance.IsRTL()
				? PersianParser.FixedPersian(m.body, 55)
				: PersianParser.WordWrap(m.body, 55);
			temp.transform.Find("body").GetComponent<tk2dTextMesh>().text = body;
			// Right-to-left layouts anchor text to the right and shift title, body and the more
			// button to match.
			if (LanguageManager.Instance.IsRTL())
			{
				temp.transform.Find("body").GetComponent<tk2dTextMesh>().anchor = TextAnchor.LowerRight;
				temp.transform.Find("title").GetComponent<tk2dTextMesh>().anchor = TextAnchor.LowerRight;
				temp.transform.Find("body").transform.localPosition += new Vector3(76f, 0);
				temp.transform.Find("title").transform.localPosition += new Vector3(76, 3.8f);
				temp.transform.Find("more").transform.localPosition -= new Vector3(65, 0);
			}

			temp.transform.Find("more").GetComponent<achievmentClaimButton>().activate = true;
			temp.transform.Find("more").GetComponentInChildren<tk2dTextMesh>().text =
				LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.more, true);
			if (!string.IsNullOrEmpty(m.url))
			{
				temp.transform.Find("more").GetComponent<achievmentClaimButton>().link = m.url;
			}
			else
			{
				temp.transform.Find("more").gameObject.SetActive(false);
			}

			var hasImgurl = false;
			if (!string.IsNullOrEmpty(m.imgurl))
			{
				hasImgurl = true;
				temp.transform.Find("background").GetComponent<tk2dSlicedSprite>().dimensions +=
					new Vector2(0, 700);
			}

			temp.tag = "message_item";
			// Row height in text lines: characters / 55, plus the line count of the wrapped body,
			// plus 1. A 110-character body wrapped into 3 lines gives 2 + 3 + 1 = 6, so the next
			// row moves down 6 × 3.15 = 18.9 units, or 22 more with an image.
			var bodyLenth = m.body.Length / 55 + body.Split(new[] {'\n'}).Length + 1;
			curr = new Vector3(curr.x, curr.y - bodyLenth * 3.15f - (hasImgurl ? 22 : 0), 488f);

			// The background size is set outright here from the same line count, e.g. 6 × 250.5 =
			// 1503 high, plus 1670 with an image.
			temp.transform.Find("background").GetComponent<tk2dSlicedSprite>().dimensions =
				new Vector2(6589.46f, bodyLenth * 250.5f + (hasImgurl ? 1670 : 0));
			messagesPos.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength +=
				(hasImgurl ? 22 : 0) + bodyLenth * 3.15f;
		}
	}

	public IEnumerator setImageForNew(string url, GameObject messageObj)
	{
		var w = new WWW(url);
		// Polls once per frame until the download finishes.
		while (!w.isDone)
			yield return null;
		// Crops an 800×300 rect from the bottom-left of the downloaded texture, with the pivot at
		// the bottom-left. The texture must be at least that large.
		messageObj.transform.Find("pic").GetComponent<SpriteRenderer>().sprite =
			Sprite.Create(w.texture, new Rect(0, 0, 800, 300), new Vector2(0, 0));
	}

	public void initiateMessageBoard(ArrayList messages)
	{
		removeAllShowingMessages();
		messagesPos.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength = 0;

		// Unlike the news board, message rows start 41 units to the left of messagesPos.
		var curr = new Vector3(messagesPos.position.x - 41, messagesPos.position.y, 488f);
		for (var i = 0; i < messages.Count; i++)
		{
			var m = messages[i] as message;
			var temp = Instantiate(m.type == 2 ? messagesBoardDefendMessageItem : messagesBoardPersoalMessageItem, curr,
				Quaternion.Euler(new Vector3(0, 0, 0)));
			temp.transform.SetParent(messagesPos);

			// Type 2 messages are defence reports, with loot and percent read from battleData. All
			// other types are personal messages carrying rewards and a claim button.
			if (m.type == 2)
			{
				temp.transform.Find("text").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(m.title);
				// Nonzero loot is shown as a loss: 350 becomes "-350", and 0 stays "0".
				temp.transform.Find("defend_gold").GetComponent<tk2dTextMesh>().text =
					((int)m.battleData["loot"] != 0 ? "-" : "") + ((int)m.battleData["loot"]) + "";
				temp.transform.Find("defend_percent").GetComponent<tk2dTextMesh>().text =
					((int)m.battleData["percent"]) + "%";
				// Each threshold crossed (over 32, over 65, over 99) sets sprite id 22 on the next
				// of the three children under defend_percent, so 70% affects the first two.
				if ((int)m.battleData["percent"] > 32)
				{
					var sprt = temp.transform.Find("defend_percent").transform.GetChild(0).GetComponentInChildren<tk2dSprite>();
					sprt.spriteId = 22;
				}

				if ((int)m.battleData["percent"] > 65)
				{
					var sprt = temp.transform.Find("defend_percent").transform.GetChild(1).GetComponentInChildren<tk2dSprite>();
					sprt.spriteId = 22;
				}

				if ((int)m.battleData["percent"] > 99)
				{
					var sprt = temp.transform.Find("defend_percent").transform.GetChild(2).GetComponentInChildren<tk2dSprite>();
					sprt.spriteId = 22;
				}


				temp.tag = "message_item";
				// Defence rows take 10 units of height; personal rows take 23.
				curr = new Vector3(curr.x, curr.y - 10, 488f);
				messagesPos.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength += 10;
			}
			else
			{
				temp.transform.Find("title").GetComponent<tk2dTextMesh>().text = PersianParser.FixedPersian(m.title);
				temp.transform.Find("body").GetComponent<tk2dTextMesh>().text =
					PersianParser.FixedPersian(m.body, 56);
				temp.transform.Find("xp_text").GetComponent<tk2dTextMesh>().text = m.xpReward + "xp";
				temp.transform.Find("gem").GetComponent<tk2dTextMesh>().text = m.gemReward + "";
				// The claim button gets the message id and the message itself so it can claim the
				// rewards.
				temp.transform.Find("claim").GetComponent<achievmentClaimButton>().activate = true;
				temp.transform.Find("claim").GetComponent<achievmentClaimButton>().messageId = m.messageId;
				temp.transform.Find("claim").GetComponent<achievmentClaimButton>().msg = m;
				if (!string.IsNullOrEmpty(m.url))
				{
					temp.transform.Find("more").GetComponent<achievmentClaimButton>().link = m.url;
				}
				else
				{
					temp.transform.Find("more").gameObject.SetActive(false);
				}

				temp.tag = "message_item";
				curr = new Vector3(curr.x, curr.y - 23, 488f);
				messagesPos.parent.gameObject.GetComponent<tk2dUIScrollableArea>().ContentLength += 23;
			}
		}
	}

	private void removeAllShowingMessages()
	{
		// Destroy is deferred to the end of the frame, so the callers tag new rows only after
		// creating them and old rows still exist until then.
		foreach (var x in GameObject.FindGameObjectsWithTag("message_item")) Destroy(x.gameObject);
	}
}
