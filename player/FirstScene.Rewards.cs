// The first scene's rewards: the reward pop-up and its chests, the level-up dialog, the news and message rows, the
// league board and top lists, the mission cards, the quest row, the login gifts and the ticket inventory, as blank
// placeholders with the game's components.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class FirstScene
{
    static void Rewards(GameManager gm)
    {
        RewardManager rewards = gm.GetComponent<RewardManager>();
        // The reward pop-up: a chest per pop-up type, each with its one-, two- and three-ticket packs.
        RewardDisplayHandler display = Make("DisplayPopUp", typeof(positionHandler), typeof(RewardDisplayHandler)).GetComponent<RewardDisplayHandler>();
        display.chests = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            string chest = "DisplayPopUp/chest" + i;
            Make(chest + "/Remaining", typeof(tk2dTextMesh));
            chestHandler handler = Make(chest, typeof(chestHandler)).GetComponent<chestHandler>();
            handler.openedChest = Make(chest + "/opened", typeof(Animator));
            handler.closedChest = Make(chest + "/closed", typeof(Animator));
            var packs = new GameObject[3];
            for (int n = 1; n <= 3; n++)
            {
                for (int k = 0; k < n; k++)
                {
                    Make(chest + "/tickets" + n + "/t" + k + "/Icon", typeof(tk2dSprite));
                    Make(chest + "/tickets" + n + "/t" + k + "/Value", typeof(tk2dTextMesh));
                    Make(chest + "/tickets" + n + "/t" + k, typeof(PopUpRewardHandler));
                }
                packs[n - 1] = Make(chest + "/tickets" + n, typeof(ticketBlobHandler));
            }
            handler.ticketsone = packs[0];
            handler.ticketstwo = packs[1];
            handler.ticketsthree = packs[2];
            display.chests[i] = handler.gameObject;
        }
        rewards.levelUpDialog = Row("levelUpDialog", new[] { typeof(positionHandler), typeof(levelUpDialogHandler) }, "level");

        // The messages dialog's news, message and defence report rows.
        gm.newsItem = Row("newsItem", new[] { typeof(tk2dSlicedSprite) }, "title", "body", "more/text");
        Make("newsItem/more", typeof(achievmentClaimButton));
        Make("newsItem/pic", typeof(SpriteRenderer));
        Make("newsItem/background", typeof(tk2dSlicedSprite));
        gm.messagesBoardPersoalMessageItem = Row("personalMessageItem", new Type[0], "title", "body", "xp_text", "gem");
        Make("personalMessageItem/claim", typeof(achievmentClaimButton));
        Make("personalMessageItem/more", typeof(achievmentClaimButton));
        // A defence report's row: the attacker, the gold lost, the percent and its three stars.
        gm.messagesBoardDefendMessageItem = Row("defendMessageItem", new Type[0], "text", "defend_gold", "defend_percent");
        for (int i = 0; i < 3; i++)
            Make("defendMessageItem/defend_percent/star" + i, typeof(tk2dSprite));

        // The league board and the top lists with their rows, and the league reward button.
        foreach (string part in new[] { "leaderBoeardLeagueSprite", "cleaderBoeardLeagueSprite", "leagueSprite" })
            Make(part, typeof(tk2dSprite));
        foreach (string part in new[] { "leaderBoardLeagueName", "leaderBoardLeagueRange", "leadreBoardLeagueuGold", "leadreBoardLeagueuOil",
            "cleaderBoardLeagueName", "cleaderBoardLeagueRange", "cleadreBoardLeagueuGold", "cleadreBoardLeagueuOil", "leagueRewardTitleText" })
            Make(part, typeof(tk2dTextMesh));
        Make("leaderScroll", typeof(tk2dUIScrollableArea));
        gm.leaderPos = Make("leaderScroll/leaderPos").transform;
        gm.leaderBoardItem = Row("leaderItem", new Type[0], "lnick", "lrate", "llevel", "lpos");
        Make("leaderItem/avatar", typeof(tk2dSprite));
        Make("leaderItem/back", typeof(tk2dSlicedSprite));
        gm.leaderBoardItemtridot = Row("leaderItemGap", new Type[0]);
        Make("leagueReward/LigueRiwardCollectButton/value", typeof(tk2dTextMesh));
        Make("leagueReward", typeof(LeagueRewardHandler));
        // The achievements dialog's league reward list: the league's logo and name, and a rank text and reward items a
        // rank range.
        rewards.leagueLogo = Make("achievmentDialog/leagueRewardsList/leagueLogo", typeof(tk2dSprite));
        Make("achievmentDialog/leagueRewardsList/leagueLogo/LeagueRank", typeof(tk2dTextMesh));
        rewards.leagueRewardContainer = Make("achievmentDialog/leagueRewardsList/container");
        rewards.leagueRankTextPrefab = Prefab("leagueRankText", typeof(tk2dTextMesh));
        rewards.leagueRewardPrefab = Row("leagueRewardItem", new Type[0], "count");
        Make("leagueRewardItem/chest_icon", typeof(tk2dSprite));
        Make("topsScroll", typeof(tk2dUIScrollableArea));
        gm.topsPos = Make("topsScroll/topsPos").transform;
        var tops = new Dictionary<string, GameObject>();
        foreach (string tab in new[] { "rank", "attack", "defence", "rob" })
        {
            Make("topsDialog/tabs/" + tab, typeof(tk2dSprite), typeof(MeshRenderer), typeof(tabManager));
            tops[tab] = Row("top" + tab, new Type[0], "lnick", "llevel", "lpos", "lrate", "loilrate");
            Make("top" + tab + "/zarebinBack", typeof(visitButtonHandler));
            Make("top" + tab + "/lleague", typeof(tk2dSprite));
            Make("top" + tab + "/avatar", typeof(tk2dSprite));
        }
        gm.topPlayerItem = tops["rank"];
        gm.topAttackerItem = tops["attack"];
        gm.topDefenderItem = tops["defence"];
        gm.topRobberItem = tops["rob"];

        // The three mission cards, their cooldown covers and the points chest.
        MissionsHandler missions = Find("MissionsDialog").GetComponent<MissionsHandler>();
        missions.missionCards = new GameObject[3];
        missions.missionCardsCoolDown = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            string card = "MissionsDialog/card" + i;
            Make(card + "/Card/chest_icon", typeof(Animator), typeof(tk2dSprite));
            Make(card + "/Card/sparkle");
            Make(card + "/Card/title/title", typeof(tk2dTextMesh));
            Make(card + "/Card/Bar Holder/progress_description", typeof(tk2dTextMesh));
            Make(card + "/Card/Bar Holder", typeof(barHandler));
            Make(card + "/Card/lvl2");
            Make(card + "/Card/lvl3");
            Make(card + "/Card", typeof(Animator));
            Make(card + "/Cooldown/cooldown/time", typeof(tk2dTextMesh));
            Make(card + "/Cooldown/gemButton/gemToRenew", typeof(tk2dTextMesh));
            Make(card + "/Cooldown", typeof(Animator));
            missions.missionCards[i] = Make(card);
            missions.missionCardsCoolDown[i] = Make("MissionsDialog/cardCoolDown" + i);
        }
        Make("dailyMissionDialogTimer", typeof(tk2dTextMesh));

        // The quest row's claim effects, and the arrows that point an unfinished quest's player to a building or to
        // the HUD's build, attack or VIP button (hidden until then).
        Make("Quest Handler/QuestDialog/Scrollable/Quest Holder/quest/white_no_glow");
        Make("Quest Handler/QuestDialog/Scrollable/Quest Holder/quest/glowParticles", typeof(ParticleSystem));
        QuestHandler quests = Find("Quest Handler").GetComponent<QuestHandler>();
        quests.arrow = Make("Quest Handler/arrow");
        quests.arrowDown = Make("Quest Handler/arrowDown");
        quests.arrowUp = Make("Quest Handler/arrowUp");
        foreach (GameObject arrow in new[] { quests.arrow, quests.arrowDown, quests.arrowUp })
            arrow.SetActive(false);
        Make("UICam/village_ui_components/hudbr/attack");
        Make("UICam/village_ui_components/hudtl/Vip_Icon_HUD");

        // The starter login gifts (a day a child) and their claim button.
        for (int i = 0; i < 7; i++)
        {
            Make("WeekDailyLoginGifts/day" + i + "/tick");
            Make("WeekDailyLoginGifts/day" + i + "/glow");
        }
        Make("WeekDailyLoginGifts", typeof(FirstWeekLoginHandler));
        Make("SevenDaysLoginGifts/claim", typeof(StarterLoginButtonHandler));

        // The ticket inventory and its item prefab.
        rewards.inventoryPositioner = Make("InventoryDialog/items", typeof(InventoryDisplayHandler));
        InventoryDisplayHandler items = rewards.inventoryPositioner.GetComponent<InventoryDisplayHandler>();
        items.itemPrefab = Row("inventoryItem", new[] { typeof(InventoryTicketHandler) }, "Value", "Count");
        Make("inventoryItem/Icon", typeof(tk2dSprite));
    }

    // A row or dialog prefab with its texts.
    static GameObject Row(string name, Type[] components, params string[] texts)
    {
        GameObject go = Prefab(name, components);
        foreach (string t in texts) Make(name + "/" + t, typeof(tk2dTextMesh));
        return go;
    }
}
