using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Messages, rankings, missions, quests, achievements, login rewards, tickets and chests: each job from the
/// method its button calls, through the server stand-in, to what the player gets.
/// </summary>
public class RewardsTests
{
    /// <summary>
    /// One day in milliseconds. ServerState.Now and ClockOffset are in milliseconds, so day numbers
    /// are found by dividing by this and the clock is moved in multiples of it.
    /// </summary>
    const long DayMs = 86400000;

    [Fact]
    public void NewsAndMessagesListAndAClaimGivesItsRewardsWithALevelUp()
    {
        using (var run = Start())
        {
            // OnServer needs a result, so lambdas that only change server state return a dummy 0.
            run.OnServer(p => { run.Server.State.News.Add(new News { id = 1, title = "Season", body = "A new season starts." }); return 0; });
            var menu = run.Game.displayMenu;
            menu.ShowMessagesDialog();
            run.RunUntil(() => Tagged("message_item").Any(m => m.name.StartsWith("newsItem")));
            Assert.Equal("Season", Tagged("message_item")[0].transform.Find("title").GetComponent<tk2dTextMesh>().text);

            // A message the server holds for the player: 10 gems, a gold ticket and 60 XP, more than level 1 needs.
            run.OnServer(p => { p.Messages.Add(new Message { id = 9001, type = 1, title = "Welcome", body = "A gift", data = "[\"rwd_gem_10\", \"tkt_g_5k\"]", xpReward = 60 }); return 0; });
            // The messages tab is refreshed only when ShowMessages is sent again, so the message
            // added on the server has to be loaded this way before its row appears.
            GameObject.Find("messagesDialog/tabs/messages").SendMessage("ShowMessages");
            run.RunUntil(() => Tagged("message_item").Any(m => m.name.StartsWith("personal")));
            GameObject row = Tagged("message_item").First(m => m.name.StartsWith("personal"));
            Assert.Equal("Welcome", row.transform.Find("title").GetComponent<tk2dTextMesh>().text);

            int gems = run.Game.gemsPurchased;
            // The claim goes through the same achievmentClaimButton.onClick that achievement rows
            // use.
            row.transform.Find("claim").GetComponent<achievmentClaimButton>().onClick();
            // Waiting on the level rather than the gems means both the reward and the level-up
            // have come back from the server before the asserts run. The asserts expect 10 of the
            // 60 XP to be left over at level 2.
            run.RunUntil(() => run.Game.currentLevel == 2);
            Assert.Equal(gems + 10, run.Game.gemsPurchased);
            Assert.Equal(10, run.Game.xp);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<levelUpDialogHandler>());
            // The 60 XP gives no pop-up entry. Only the two data items of the message show up, in
            // their listed order: the gem reward, then the gold ticket.
            Assert.Equal(new[] { RewardManager.RewardType.rewardGem, RewardManager.RewardType.ticketGold }, PopUp().rewards.Select(r => r.rType));
            Assert.Equal(2, run.OnServer(p => p.Level));
            Assert.Equal(10, run.OnServer(p => p.Xp));
            Assert.Contains("tkt_g_5k", run.OnServer(p => p.Tickets.Select(t => t.name).ToList()));
            // A claimed message is removed from the server's list.
            Assert.DoesNotContain(9001, run.OnServer(p => p.Messages.Select(m => m.id).ToList()));
        }
    }

    [Fact]
    public void LeagueBoardTopListsAndTheWeeksLeagueReward()
    {
        using (var run = Start())
        {
            run.OnServer(p =>
            {
                // Extra players are created under the lock that OnServer already holds, so the
                // leader board sees all three players on its first request.
                PlayerState a = run.Server.State.CreatePlayer("alpha", "EN");
                a.NickName = "Alpha"; a.Rating = 1500; a.TotalWins = 7;
                PlayerState b = run.Server.State.CreatePlayer("beta", "EN");
                b.NickName = "Beta"; b.Rating = 1100; b.WinDefences = 4; b.TotalLoot = 90000;
                return 0;
            });
            run.Game.displayMenu.showLeaderBoard();
            run.RunUntil(() => Tagged("leader_item").Length == 3);
            // The player, without a nickname yet, is second, on the highlighted row.
            Assert.Equal(new[] { "Alpha", "-", "Beta" }, Rows("leader_item", "lnick"));
            // The player's own row is told apart only by this highlight colour on its back sprite.
            // Exactly one row must match, or Single throws.
            GameObject own = Tagged("leader_item").Single(r => r.transform.Find("back").GetComponent<tk2dSlicedSprite>().color == (Color)new Color32(190, 255, 88, 255));
            Assert.Equal(".2", own.transform.Find("lpos").GetComponent<tk2dTextMesh>().text);

            run.Game.displayMenu.ShowTopsDialog();
            // The top lists show the players with a nickname.
            run.RunUntil(() => Tagged("tops_item").Length == 2);
            Assert.Equal(new[] { "1500", "1100" }, Rows("tops_item", "lrate"));
            // Each tuple holds the tab name, the message that switches to it, and the expected top
            // nickname and value. For example, Beta's 90000 loot is shown as "90K".
            foreach (var list in new[] { ("attack", "ShowTopAttackers", "Alpha", "7"), ("defence", "ShowTopDefenders", "Beta", "4"), ("rob", "ShowTopRobbers", "Beta", "90K") })
            {
                GameObject.Find("topsDialog/tabs/" + list.Item1).SendMessage(list.Item2);
                // The wait also checks the first value, because the old list can still be showing
                // two rows while the new tab's request is pending.
                run.RunUntil(() => Tagged("tops_item").Length == 2 && Rows("tops_item", "lrate")[0] == list.Item4);
                Assert.Equal(list.Item3, Rows("tops_item", "lnick")[0]);
            }

            // With nothing to claim, the league button shows the league's rewards: none below league 2.
            GameObject.Find("leagueReward").GetComponent<LeagueRewardHandler>().claimLeagueReward();
            Assert.Equal("No League", GameObject.Find("leagueRewardsList/leagueLogo/LeagueRank").GetComponent<tk2dTextMesh>().text);

            // The week ends: league 2's first rank gets its reward as a message, claimed from the league dialog.
            run.OnServer(p => p.LeagueLevel = 2);
            long now = ServerState.Now();
            // This moves the server clock to 30 s past midnight UTC of the next day whose
            // epoch-day number is 4 more than a multiple of 7. For day 10, (10+3)/7*7+4 gives 11.
            // For day 11, it gives 18. Because of the integer division, the target is always later
            // than today.
            ServerState.ClockOffset += ((now / DayMs + 3) / 7 * 7 + 4) * DayMs - now + 30000;
            RewardManager.Instance.leagueTimer = 2;
            run.RunUntil(() => RewardManager.Instance.claimableLeagueRewards.Count == 1);
            int gems = run.Game.gemsPurchased;
            GameObject.Find("leagueReward").GetComponent<LeagueRewardHandler>().claimLeagueReward();
            // The claim is complete once the gems rise by 20. Only then are the pop-up and the
            // server's tickets checked.
            run.RunUntil(() => run.Game.gemsPurchased == gems + 20);
            Assert.Empty(RewardManager.Instance.claimableLeagueRewards);
            // Both reward lists are sorted first, so the check does not depend on the order the
            // rewards arrive in.
            Assert.Equal(new[] { RewardManager.RewardType.ticketGold, RewardManager.RewardType.ticketTime }, PopUp().rewards.Select(r => r.rType).OrderBy(t => t));
            Assert.Equal(new[] { "tkt_g_5k", "tkt_t_1h" }, run.OnServer(p => p.Tickets.Select(t => t.name).OrderBy(n => n).ToList()));
        }
    }

    [Fact]
    public void DailyMissionDoneClaimedRenewedAndItsPointsChest()
    {
        using (var run = Start())
        {
            // The player wins the attacks the "Win" mission asks for, and upgrades the one building "Upgrade 1 buildings"
            // asks for while a new barracks is under way (level 0), which counts nothing.
            int i = run.OnServer(p => { int w = p.Missions.FindIndex(m => m.desc.StartsWith("Win")); p.TotalWins += p.Missions[w].tCount; return w; });
            int u = run.OnServer(p =>
            {
                // The new barracks is forced to level 0, so it counts as under construction. The
                // "1/1" progress then has to come from the gold mine's upgrade alone.
                run.Server.State.AddBuilding(p, BuildingHandler.BuildingTypes.barracks, 1518).Level = 0;
                p.OfType(BuildingHandler.BuildingTypes.goldMine).Single().Level = 2;
                return p.Missions.FindIndex(m => m.desc == "Upgrade 1 buildings");
            });
            run.Game.displayMenu.showMissionsDialog();
            MissionsHandler missions = MissionsHandler.Instance;
            // Waiting for a message ID on the won mission makes sure its claim message has
            // arrived. Without it, the claim below would have nothing to send.
            run.RunUntil(() => missions.MissionsList.Count == 3 && missions.MissionsList[i].messageID > 0);
            Assert.True(missions.MissionsList[i].done);
            Assert.Equal(run.OnServer(p => p.Missions[i].desc), missions.missionCards[i].transform.Find("Card/title/title").GetComponent<tk2dTextMesh>().text);
            Assert.Equal("1/1", missions.missionCards[u].transform.Find("Card/Bar Holder/progress_description").GetComponent<tk2dTextMesh>().text);
            // The mission's level chooses both the XP (20 per level) and the row of prizes below.
            // Level 2, for example, should give 40 XP and a gold and an oil ticket.
            int size = missions.MissionsList[i].missionLvl;

            // The claim and renew handlers are named per card, numbered from 1, so index i maps to
            // suffix i+1.
            missions.SendMessage("aclaimRewardC" + (i + 1));
            run.RunUntil(() => run.OnServer(p => p.Missions[i].inCoolDown) && run.Game.xp == 20 * size);
            Assert.Equal(size, run.OnServer(p => p.Chests.First(c => c.type == 2).currentValue));
            string[][] prizes = { new[] { "tkt_g_5k" }, new[] { "tkt_g_5k", "tkt_o_5k" }, new[] { "tkt_g_20k", "tkt_t_1h" } };
            Assert.Equal(prizes[size - 1], run.OnServer(p => p.Tickets.Select(t => t.name).ToList()));

            // Renewing a mission that cools down costs 100 gems: refused with 50, done with 150.
            long cooling = run.OnServer(p => p.Missions[i].id);
            missions.SendMessage("renewRewardC" + (i + 1));
            run.RunUntil(() => GameObject.Find("toastMessage/text").GetComponent<tk2dTextMesh>().text == "Not enough gems");
            // The refused renewal must leave the same mission in the slot and spend no gems.
            Assert.Equal(cooling, run.OnServer(p => p.Missions[i].id));
            Assert.Equal(0, run.OnServer(p => p.GemsUsed));
            // Meanwhile other missions filled the points chest; the renewal's refresh shows it.
            run.OnServer(p => { p.GemsPurchased += 100; return p.Chests.First(c => c.type == 2).currentValue = 10; });
            missions.SendMessage("renewRewardC" + (i + 1));
            // A renewal is confirmed by three things at once: the gems are spent, the slot has
            // left cooldown, and it holds a new mission ID.
            run.RunUntil(() => run.Game.gemsUsed == 100 && !missions.MissionsList[i].inCoolDown && missions.MissionsList[i].missionID != cooling);
            Assert.NotEqual(cooling, run.OnServer(p => p.Missions[i].id));

            // The full points chest is claimed from the same dialog.
            run.RunUntil(() => RewardManager.Instance.missionBigChest != null);
            missions.claimPointChest();
            run.RunUntil(() => RewardManager.Instance.missionBigChest == null && PopUp().chests[2].activeSelf);
            Assert.Equal(0, run.OnServer(p => p.Chests.First(c => c.type == 2).currentValue));
            // The test expects 150 gems after the top-up, 20 more from the points chest, and 100
            // spent on the renewal, leaving 70.
            Assert.Equal(150 + 20 - 100, run.OnServer(p => p.GemsPurchased - p.GemsUsed));
        }
    }

    [Fact]
    public void QuestChestAndAchievementClaims()
    {
        using (var run = Start())
        {
            // The gold mine reaches level 2: the first quest is done.
            run.OnServer(p => p.OfType(BuildingHandler.BuildingTypes.goldMine).First().Level = 2);
            // The gold mine changed after start-up, so messages and quests are requested again
            // explicitly instead of waiting for a later refresh.
            run.Game.sendGetMessagesRequest("messages");
            run.Game.sendGetQuestsRequest();
            run.RunUntil(() => RewardManager.Instance.questChestmsg.Any(m => m.title == "1"));
            run.Game.displayMenu.showQuestDialog();
            QuestHandler quests = GameObject.Find("Quest Handler").GetComponent<QuestHandler>();
            run.Run(0.1);
            Assert.Equal(1, quests.currentQuestId);
            quests.claimReward();
            // The quest chest is chests[0], and it has to hold all three rewards before it is
            // opened. Otherwise OpenChest could stop early.
            run.RunUntil(() => PopUp().chests[0].activeSelf && PopUp().rewards.Count == 3);
            Assert.Contains(1, run.OnServer(p => p.ClaimedQuests.ToList()));
            OpenChest(run, 0);
            run.RunUntil(() => quests.currentQuestId == 2);
            // The town hall quest is not done: its claim points the arrow at the town hall.
            quests.claimReward();
            // A short timeout is used here: the arrow is expected straight after the claim, with
            // no server round trip.
            run.RunUntil(() => quests.arrow.activeSelf, 5);

            // The rating the player starts with reaches the first rating achievement, claimed in the achievements dialog.
            run.Game.displayMenu.showAchievmentsMenu();
            // Only an active claim button whose message body names the first rating achievement is
            // used. If none exists, First throws.
            var claim = Tagged("achivment_row").Select(r => r.transform.Find("claim").GetComponent<achievmentClaimButton>()).First(b => b.activate && b.msg.body == "1_achieve_rating");
            int gems = run.Game.gemsPurchased;
            claim.onClick();
            run.RunUntil(() => run.Game.gemsPurchased == gems + 5);
            // The gem counter shows purchased minus used gems, so its text is checked separately
            // from the gemsPurchased field.
            run.RunUntil(() => run.Game.gemText.text == (gems + 5 - run.Game.gemsUsed).ToString(), 5);
            Assert.Contains(run.OnServer(p => p.Achievements.Select(a => a.name + a.level).ToList()), a => a == "achieve_rating1");
            Assert.True(run.Game.getAchievmentHandler().achivments.First(a => a.name == "achieve_rating" && a.level == 1).claimed);
        }
    }

    [Fact]
    public void MonthlyAndStarterLoginRewardsAndTheNextDay()
    {
        using (var run = Start())
        {
            // Day one of both lists waits as a message since the start.
            RewardManager rewards = RewardManager.Instance;
            // At launch the first day's monthly reward is already bound to a message, which
            // rewardId > 0 shows.
            Assert.True(rewards.rewardDialog.transform.GetChild(0).GetComponent<MonthDailyLoginGiftHandler>().rewardId > 0);
            run.Game.displayMenu.showMonthlyRewardsList();
            rewards.rewardDialog.transform.GetChild(0).GetComponent<MonthDailyLoginGiftHandler>().rewardOnClick();
            run.RunUntil(() => !rewards.dailyLoginRewardAvailable);
            Assert.Equal(RewardManager.RewardIndex.past, rewards.rewardDialog.transform.GetChild(0).GetComponent<MonthDailyLoginGiftHandler>().me.available);
            Assert.Equal(1000, PopUp().rewards.Single(r => r.rType == RewardManager.RewardType.ticketGold).value);
            Assert.Equal(new[] { "rwd_gold_1k" }, run.OnServer(p => p.Tickets.Select(t => t.name).ToList()));

            run.Game.displayMenu.show7DaysLoginDialog();
            int gems = run.Game.gemsPurchased;
            GameObject.Find("SevenDaysLoginGifts/claim").GetComponent<StarterLoginButtonHandler>().claimThisMessage();
            run.RunUntil(() => !rewards.loginAvailabe && run.Game.gemsPurchased == gems + 10);
            // The first day's tick at full scale is the shown mark that day one of the seven-day
            // list was claimed.
            Assert.Equal(Vector3.one, GameObject.Find("WeekDailyLoginGifts").transform.GetChild(0).Find("tick").localScale);
            Assert.Equal(2, PopUp().rewards.Count);
            Assert.False(run.OnServer(p => p.StarterDailyLoginAwardAvailable || p.DailyLoginAwardAvailable));

            // The next day both lists move on; the first day of a month starts the monthly list again.
            long now = ServerState.Now();
            // This moves the clock to one second past the next UTC midnight. For example, at 23:00
            // it adds 1 h 0 min 1 s.
            ServerState.ClockOffset += (now / DayMs + 1) * DayMs - now + 1000;
            // If that day is the 1st of a month, the monthly counter is expected to restart at 1
            // rather than reach 2.
            bool newMonth = DateTimeOffset.FromUnixTimeMilliseconds(ServerState.Now()).Day == 1;
            int claimed = rewards.todayId.messageId;
            run.Game.sendGetMessagesRequest("messages");
            run.RunUntil(() => rewards.todayId.messageId != claimed);
            // The new day should hold one waiting message for each list, of type 4 or 6.
            Assert.Equal(2, run.OnServer(p => p.Messages.Count(m => m.type == 4 || m.type == 6)));
            Assert.Equal((newMonth ? 1 : 2, 2), run.OnServer(p => (p.DailyLoginCounter, p.StarterDailyLoginCounter)));
            Assert.True(run.OnServer(p => p.DailyLoginAwardAvailable && p.StarterDailyLoginAwardAvailable));
            DateTime day = DateTimeOffset.FromUnixTimeMilliseconds(ServerState.Now()).UtcDateTime;
            // This jumps to the first day of the next month at the same time of day. From the 30th
            // of a 31-day month it adds two days.
            ServerState.ClockOffset += (long)(new DateTime(day.Year, day.Month, 1).AddMonths(1) - day.Date).TotalMilliseconds;
            run.OnServer(p => p.DailyLoginAwardAvailable = false);  // as if day two was claimed
            // Any command makes the server settle the day. The reply is not read; the test checks
            // the server flag instead.
            run.Game.sendGetChestsRequest();  // any command settles the day
            run.RunUntil(() => run.OnServer(p => p.DailyLoginAwardAvailable));
            Assert.Equal(1, run.OnServer(p => p.DailyLoginCounter));
        }
    }

    [Fact]
    public void AttackChestAt20StarsGivesTicketsAndACoinTicketFillsTheStorage()
    {
        using (var run = Start())
        {
            // Battles brought the attack chest to 20 stars.
            run.OnServer(p => p.Chests.First(c => c.type == 0).currentValue = 20);
            run.Game.sendGetChestsRequest();
            run.Game.sendGetMessagesRequest("messages");
            run.RunUntil(() => RewardManager.Instance.attackChestNumber == 20 && RewardManager.Instance.attackChestmsg != null);
            // Sending checkForShield to the attack panel's cancel button is what claims the full
            // attack chest. The test then expects the counter back at 0 and chests[1] in the
            // pop-up.
            GameObject.Find("AttackPanel/cancelButton").SendMessage("checkForShield");
            run.RunUntil(() => RewardManager.Instance.attackChestNumber == 0 && PopUp().chests[1].activeSelf);
            Assert.True(run.OnServer(p => p.Chests.First(c => c.type == 0).inCoolDown));
            OpenChest(run, 1);
            Transform inventory = RewardManager.Instance.inventoryPositioner.transform;
            // This counts only inventory children that hold a ticket handler, so other children
            // under the positioner are ignored.
            int Tickets() => inventory.Cast<Transform>().Count(t => t.GetComponent<InventoryTicketHandler>() != null);
            run.RunUntil(() => Tickets() == 2);
            // The gold box hides the gold ticket, and a second click shows it again.
            GameObject.Find("GoldCheckBox/box").SendMessage("onClick");
            run.RunUntil(() => Tickets() == 1);
            GameObject.Find("GoldCheckBox/box").SendMessage("onClick");
            run.RunUntil(() => Tickets() == 2);

            // With the gold spent, the 5k gold ticket goes into the storage.
            run.OnServer(p => p.Money = 0);
            // The client's gold is zeroed as well as the server's, so the later wait for 5000 can
            // only pass after the ticket is used.
            run.Game.currentGold = 0;
            inventory.Cast<Transform>().Select(t => t.GetComponent<InventoryTicketHandler>()).First(h => h.me.rType == RewardManager.RewardType.ticketGold).SendMessage("useIt");
            run.RunUntil(() => run.Game.currentGold == 5000);
            Assert.Equal(5000, run.OnServer(p => p.Money));
            Assert.Equal(new[] { "tkt_t_1h" }, run.OnServer(p => p.Tickets.Select(t => t.name).ToList()));
            // Once the gold ticket is used, only the time ticket should remain in the game's
            // inventory list.
            run.RunUntil(() => RewardManager.Instance.rewardsInventoryList.Count == 1);
        }
    }

    [Fact]
    public void ACoinTicketOverCapacityAsksFirstAndWhatIsOverIsLost()
    {
        using (var run = Start())
        {
            // 2000 gold of 5000 and a 5k gold ticket: 3000 fit.
            run.OnServer(p => { p.Tickets.Add(new Ticket { id = 9100, name = "tkt_g_5k" }); p.Money = 2000; return 0; });
            // The client's gold is set to match the server's 2000, so the game sees that 3000 of
            // the 5000-gold ticket would be lost.
            run.Game.currentGold = 2000;
            run.Game.sendGetTicketsRequest();
            Transform inventory = RewardManager.Instance.inventoryPositioner.transform;
            run.RunUntil(() => inventory.Cast<Transform>().Any(t => t.GetComponent<InventoryTicketHandler>() != null));
            var ticket = inventory.Cast<Transform>().Select(t => t.GetComponent<InventoryTicketHandler>()).First(h => h != null);
            yesNoHandler yesNo = GameObject.Find("yesNo").GetComponent<yesNoHandler>();
            ticket.SendMessage("useIt");
            // This is read right after useIt, before any frame runs, so the yes/no dialog's state
            // comes only from that call.
            Assert.Equal(0.5f, yesNo.GetComponent<ui_availibility_handler>().totalY);
            yesNo.onNoClicked();
            // One second of frames after No gives a request time to reach the server. The ticket
            // still being there shows that nothing was spent.
            run.Run(1);
            Assert.Single(run.OnServer(p => p.Tickets.ToList()));
            ticket.SendMessage("useIt");
            yesNo.onYesClicked();
            run.RunUntil(() => run.Game.currentGold == 5000);
            Assert.Empty(run.OnServer(p => p.Tickets.ToList()));
            Assert.Equal(5000, run.OnServer(p => p.Money));
        }
    }

    /// <summary>
    /// No player is registered in advance, so the game's own login creates it.
    /// </summary>
    static GameRun Start()
    {
        var run = new GameRun("#8");
        run.ReachCity();
        // The messages (and quests) the start asks for after 3 s are in: a new player always has a starter gift.
        run.RunUntil(() => RewardManager.Instance.todayId != null);
        return run;
    }

    static GameObject[] Tagged(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag);
    }

    static RewardDisplayHandler PopUp()
    {
        return GameObject.Find("DisplayPopUp").GetComponent<RewardDisplayHandler>();
    }

    static string[] Rows(string tag, string part)
    {
        // Rows come out from top to bottom on screen (highest y first), whatever order
        // FindGameObjectsWithTag returns.
        return Tagged(tag).OrderByDescending(r => r.transform.position.y).Select(r => r.transform.Find(part).GetComponent<tk2dTextMesh>().text).ToArray();
    }

    // Taps the pop-up's chest until every reward is shown, then once more to close it (which runs the claim's follow-up).
    static void OpenChest(GameRun run, int type)
    {
        // Each tap reveals a reward and removes it from chest.rewards. The loop ends when none are
        // left, with 0.3 s after every tap for the animation.
        chestHandler chest = PopUp().chests[type].GetComponent<chestHandler>();
        while (chest.rewards.Count > 0)
        {
            chest.SendMessage("chestManager");
            run.Run(0.3);
        }
        // This last tap closes the chest once it is empty.
        chest.SendMessage("chestManager");
        run.Run(0.3);
    }
}
