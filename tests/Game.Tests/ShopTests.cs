using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Purchasing;
using WebSocketSharp;
using Xunit;

/// <summary>
/// The shop, VIP, avatars, profile, shield, language, sound, camera and server address jobs, each entered where the
/// scene's button enters it, through the game's own code to the server stand-in and back.
/// </summary>
public class ShopTests
{
    static displayMenu Menu { get { return GameObject.Find("InterfaceManager").GetComponent<displayMenu>(); } }

    static string[] Saved(string key)
    {
        return PlayerPrefsX.GetStringArray(key, "-1", 1);
    }

    static string Toast()
    {
        return GameObject.Find("toastMessage").GetComponentInChildren<tk2dTextMesh>().text;
    }

    /// <summary>Opens the gem shop and waits for the server's products.</summary>
    static Transform OpenGemShop(GameRun run)
    {
        Menu.showShopMenuGems();
        Transform gems = GameObject.Find("shopPositioner/gems").transform;
        run.RunUntil(() => gems.childCount == 6 && !GameObject.Find("shopPositioner/avatars").activeSelf);
        return gems;
    }

    [Fact]
    public void GemShopListsTheStoresPacksAndAnUnpaidPurchaseAddsNoGems()
    {
        using (var run = new GameRun())
        {
            run.ReachCity();
            run.Run(0.2);
            Transform gems = OpenGemShop(run);
            Assert.Equal(new[] { "Diamond_10_v1", "Diamond_500_v1", "Diamond_1200_v1", "Diamond_2500_v1", "Diamond_7000_v1", "Diamond_15000_v1" },
                gems.Cast<Transform>().Select(t => t.GetComponent<ShopItemHandler>().SKU));
            Assert.Equal(8, GameObject.Find("shopPositioner").transform.Find("avatars").childCount);
            ShopItemHandler pack = gems.GetChild(1).GetComponent<ShopItemHandler>();
            int gemsBefore = run.Game.gemsPurchased;

            pack.SendMessage("BuyThat");
            run.Run(0.5);
            Assert.Equal("UserCancelled", Toast());
            Assert.Equal(new[] { "-1" }, Saved("gp_tokens"));
            Assert.Equal(gemsBefore, run.Game.gemsPurchased);
            Assert.Equal(gemsBefore, run.OnServer(p => p.GemsPurchased));
        }
    }

    [Fact]
    public void PurchaseTokensAreSentAndDroppedWhenTheServerRefusesThem()
    {
        using (var run = new GameRun())
        {
            // A device registered (and named) in an earlier session, so that the game logs in rather than registers
            // (which clears PlayerPrefs), with tokens that session saved: they are sent again at the full profile load.
            run.Registered((s, p) => p.NickName = "player");
            PlayerPrefsX.SetStringArray("gp_tokens", new[] { "-1", "old-gp Diamond_500_v1" });
            PlayerPrefsX.SetStringArray("purchase", new[] { "-1", "old-bazaar Diamond_1200_v1" });
            run.ReachCity();
            run.RunUntil(() => Saved("gp_tokens").Length == 1 && Saved("purchase").Length == 1);
            run.Run(0.2);
            Transform gems = OpenGemShop(run);
            int gemsBefore = run.Game.gemsPurchased;

            // A purchase the store approves: its token is kept until the server answers.
            UnityPurchasing.ApproveNextPurchase("new-gp");
            gems.GetChild(2).SendMessage("BuyThat");
            Assert.Equal(new[] { "-1", "new-gp Diamond_1200_v1" }, Saved("gp_tokens"));
            run.RunUntil(() => Saved("gp_tokens").Length == 1);
            Assert.Equal(gemsBefore, run.Game.gemsPurchased);
            Assert.Equal(gemsBefore, run.OnServer(p => p.GemsPurchased));
        }
    }

    [Fact]
    public void SoomlaGemPacksAnswerUnpaidAndAnApprovedTokenIsRefused()
    {
        using (var run = new GameRun())
        {
            run.ReachCity();
            run.Run(0.2);
            GameObject store = GameObject.Find("store");
            int gemsBefore = run.Game.gemsPurchased;

            store.SendMessage("BuyGem500");
            Assert.Equal(new[] { "-1" }, Saved("purchase"));
            StoreInventory.ApproveNextPurchase("bazaar-token");
            store.SendMessage("BuyGem2500");
            Assert.Equal(new[] { "-1", "bazaar-token Diamond_2500_v1" }, Saved("purchase"));
            run.RunUntil(() => Saved("purchase").Length == 1);
            Assert.Equal(gemsBefore, run.Game.gemsPurchased);
            Assert.Equal(gemsBefore, run.OnServer(p => p.GemsPurchased));
        }
    }

    /// <summary>Gems bought elsewhere: the server's count, read back by the game's lite profile.</summary>
    static void GiveGems(GameRun run, int gems)
    {
        int purchased = run.OnServer(p => p.GemsPurchased += gems);
        WebServiceUtil.sendGetProfileRequest(run.Game, true);
        run.RunUntil(() => run.Game.gemsPurchased == purchased);
    }

    static int GemsUsed(GameRun run)
    {
        return run.OnServer(p => p.GemsUsed);
    }

    /// <summary>Confirms the open GemDialog, as its gem button does.</summary>
    static void ConfirmGems()
    {
        GameObject.Find("GemDialog").SendMessage("onGemClicked");
    }

    /// <summary>A press at the screen point from, a move to to and a release there, a short frame after the first two.</summary>
    static void Drag(Vector3 from, Vector3 to)
    {
        Input.SetMouse(from, true);
        EngineHost.RunFrame(0.02f);
        Input.SetMouse(to, true);
        EngineHost.RunFrame(0.02f);
        Input.SetMouse(to, false);
    }

    /// <summary>Opens the shop's avatar tab and waits for the chest and the avatars for sale.</summary>
    static Transform OpenAvatarShop(GameRun run, int forSale)
    {
        Menu.showShopMenuAvatars();
        run.RunUntil(() => GameObject.Find("shopPositioner/avatars").activeSelf && GameObject.Find("shopPositioner/avatars").transform.childCount == forSale + 1);
        return GameObject.Find("shopPositioner/avatars").transform;
    }

    [Fact]
    public void AChestForGemsGivesTicketsAndWithoutTheGemsOpensTheGemShop()
    {
        using (var run = new GameRun())
        {
            run.ReachCity();
            run.Run(0.2);
            Transform chest = OpenAvatarShop(run, 7).GetChild(0);
            int used = GemsUsed(run);

            // 50 gems: the gem dialog sends the player to the gem shop and the server is not asked.
            chest.SendMessage("buyThatChest");
            ConfirmGems();
            run.RunUntil(() => GameObject.Find("shopPositioner/gems").activeSelf && GameObject.Find("shopPositioner/gems").transform.childCount == 6);
            Assert.Equal(used, GemsUsed(run));

            GiveGems(run, 1000);
            chest.SendMessage("buyThatChest");
            ConfirmGems();
            RewardDisplayHandler popUp = GameObject.Find("DisplayPopUp").GetComponent<RewardDisplayHandler>();
            run.RunUntil(() => popUp.rewards.Count == 3);
            Assert.True(popUp.chests[3].activeSelf);
            Assert.Equal(used + 1000, GemsUsed(run));
            Assert.Equal(used + 1000, run.Game.gemsUsed);
            Assert.Equal(new[] { "tkt_g_20k", "tkt_o_20k", "tkt_t_1h" }, run.OnServer(p => p.Tickets.Select(t => t.name).ToArray()));
        }
    }

    [Fact]
    public void AnAvatarNeedsItsLevelsThenIsBoughtAndSelected()
    {
        using (var run = new GameRun())
        {
            run.ReachCity();
            run.Run(0.2);
            GiveGems(run, 100);
            Transform shop = OpenAvatarShop(run, 7);
            Transform avatar4 = shop.Cast<Transform>().First(t => t.GetComponent<ShopItemHandler>().avatarId == 4);
            int used = GemsUsed(run);

            // Avatar 4 needs player level 4 and town hall 2: the server refuses, and the game shows why.
            avatar4.SendMessage("BuyThatAvatar");
            ConfirmGems();
            run.RunUntil(() => Toast() != null && Toast().Contains("level"));
            Assert.Equal(used, GemsUsed(run));

            run.OnServer(p => p.Level = 4);
            run.OnServer(p => p.OfType(BuildingHandler.BuildingTypes.townHall).First().Level = 2);
            avatar4.SendMessage("BuyThatAvatar");
            ConfirmGems();
            Transform owned = GameObject.Find("avatarsSelectionPos").transform;
            run.RunUntil(() => owned.childCount == 4);
            Assert.Equal(used + 100, GemsUsed(run));
            Assert.Equal(used + 100, run.Game.gemsUsed);

            owned.Cast<Transform>().First(t => t.GetComponent<ShopItemHandler>().avatarId == 4).SendMessage("SelectThatAvatar");
            run.RunUntil(() => run.Game.avatarId == 4);
            Assert.Equal(4, run.OnServer(p => p.AvatarId));
        }
    }

    [Fact]
    public void GemsSpentOnVipRaiseTheLevelAndCarryTheRestOver()
    {
        using (var run = new GameRun())
        {
            run.ReachCity();
            run.Run(0.2);
            VIPDialogHandler vip = GameObject.Find("vipDialogHolder").GetComponent<VIPDialogHandler>();
            GiveGems(run, 250);
            int used = GemsUsed(run);
            Menu.showVipMenu();
            run.Run(1);
            Assert.Equal("0/200", vip.transform.Find("gemCount").GetComponent<tk2dTextMesh>().text);

            VIPSliderHandler slider = vip.transform.Find("Handle").GetComponent<VIPSliderHandler>();
            Vector3 knob = GameObject.Find("vipCam").GetComponent<Camera>().WorldToScreenPoint(slider.transform.position);
            // Closed, the dialog is off screen: a drag where its knob shows selects nothing.
            Menu.hideVipMenu();
            run.Run(1);
            Drag(knob, knob + new Vector3(5000, 0, 0));
            EngineHost.RunFrame(0.02f);
            Assert.Equal(0, slider.getSelectedGems());

            // Open, the knob dragged to the end of its track, through its camera, selects every free gem (300).
            Menu.showVipMenu();
            run.Run(1);
            Drag(knob, knob + new Vector3(5000, 0, 0));
            EngineHost.RunFrame(0.02f);
            Assert.Equal(300, slider.getSelectedGems());
            vip.addGems();
            ConfirmGems();
            run.RunUntil(() => run.Game.vipLevel == 2 && vip.transform.Find("gemCount").GetComponent<tk2dTextMesh>().text == "100/400", 10);
            Assert.Equal(used + 300, GemsUsed(run));
            Assert.Equal(used + 300, run.Game.gemsUsed);
            Assert.Equal(2, run.OnServer(p => p.VipLevel));
            Assert.Equal(100, run.OnServer(p => p.VipGemUsed));
        }
    }

    static ui_availibility_handler InputDialog { get { return GameObject.Find("inputDialog").GetComponent<ui_availibility_handler>(); } }

    /// <summary>Types into the input dialog's keyboard and presses OK, as the player does.</summary>
    static void Answer(GameRun run, string text)
    {
        GameObject input = GameObject.Find("inputDialog");
        if (text != null)
        {
            input.SendMessage("openKeyBoard");
            TouchScreenKeyboard.lastOpened.text = text;
            TouchScreenKeyboard.lastOpened.done = true;
            run.Run(0.1);
        }
        input.SendMessage("onOkClicked");
    }

    static PlayerState OtherPlayer(GameRun run, string nickName)
    {
        lock (run.Server.State)
        {
            PlayerState other = run.Server.State.CreatePlayer("other-device", "EN");
            other.NickName = nickName;
            return other;
        }
    }

    [Fact]
    public void NicknameEmailInviteCodeAndPushTokenReachTheServer()
    {
        using (var run = new GameRun())
        {
            PlayerState inviter = OtherPlayer(run, "inviter");
            run.ReachCity();
            // The push token that the game sends on reaching the city is answered first: the game drops a profile
            // request while one is pending.
            run.Run(1);

            // A player without a name gets the nickname dialog; in the editor the name is "Editor_test".
            Assert.Equal(0.5f, InputDialog.totalY);
            Answer(run, null);
            run.RunUntil(() => PlayerPrefs.GetInt("nameSet") == 1);
            Assert.Equal(15, PlayerPrefs.GetInt("state"));
            Assert.Equal("Editor_test", run.OnServer(p => p.NickName));

            // An address that is no e-mail is not sent.
            Menu.SendMessage("showSetEmail");
            Answer(run, "not-an-address");
            Assert.Equal("Invalid Email Address", Toast());
            Menu.SendMessage("showSetEmail");
            Answer(run, "player@example.com");
            run.RunUntil(() => run.OnServer(p => p.Email) == "player@example.com");
            // Its reply is handled before the next profile request, which the game drops while one is pending.
            run.RunUntil(() => Toast() == "Succefully registerd");

            // Another player's invite code gives 200 gems.
            int gems = run.Game.gemsPurchased;
            Menu.SendMessage("showSetAdv");
            Answer(run, inviter.AdvisingCode);
            run.RunUntil(() => run.Game.gemsPurchased == gems + 200);
            Assert.Equal(gems + 200, run.OnServer(p => p.GemsPurchased));
            Assert.Equal(inviter.AdvisingCode, run.OnServer(p => p.ReferrerAdvisingCode));
            // The profile dialog shows the level, invite code, e-mail and nickname.
            Menu.SendMessage("showProfileDialog");
            string[] shown = GameObject.Find("profileDialog").GetComponent<profileDialogHandler>().valTextMeshs.Select(t => t.text).ToArray();
            Assert.Equal(new[] { "1", run.OnServer(p => p.AdvisingCode), "player@example.com", "Editor_test" }, new[] { shown[0], shown[4], shown[5], shown[9] });

            // The game subscribed to OneSignal at the start; the user id it got went to the server as the push token.
            string pushId = OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId;
            Assert.False(string.IsNullOrEmpty(pushId));
            Assert.Equal(pushId, run.OnServer(p => p.NotificationToken));
        }
    }

    [Fact]
    public void ABoughtShieldShowsItsTimeOnTheHud()
    {
        using (var run = new GameRun())
        {
            run.ReachCity();
            tk2dTextMesh time = GameObject.Find("shield_text").GetComponent<tk2dTextMesh>();
            run.Game.sendBuyShieldRequest(2);
            run.RunUntil(() => time.text != "");
            Assert.Equal("1h 59m ", time.text);
            // The buy button is moved away while the shield holds.
            Assert.Equal(4002.9f, GameObject.Find("shield_buy_button").transform.localPosition.x);
        }
    }

    [Fact]
    public void ATakenNameGetsTheDialogAgainAndAnUnknownInviteCodeNoGems()
    {
        using (var run = new GameRun())
        {
            OtherPlayer(run, "Editor_test");
            run.ReachCity();
            run.Run(1);

            Answer(run, null);
            Assert.Equal(2.5f, InputDialog.totalY);
            run.RunUntil(() => InputDialog.totalY == 0.5f);
            Assert.Equal("Forbiden Name", Toast());
            Assert.Null(run.OnServer(p => p.NickName));
            Assert.Equal(0, PlayerPrefs.GetInt("nameSet"));

            int gems = run.Game.gemsPurchased;
            Menu.SendMessage("showSetAdv");
            Answer(run, "no-such-code");
            run.RunUntil(() => Toast() == "Invalid invite code");
            Assert.Equal(gems, run.Game.gemsPurchased);
            Assert.Equal(gems, run.OnServer(p => p.GemsPurchased));
        }
    }

    [Fact]
    public void ChangingTheLanguageTellsTheServerAndStartsTheGameAgainInIt()
    {
        var exceptions = new List<string>();
        Action<string, string> logged = (kind, text) => { if (kind == "Exception") lock (exceptions) exceptions.Add(text); };
        EngineHost.Logged += logged;
        try
        {
            using (var run = new GameRun())
            {
                run.ReachCity();
                Assert.False(LanguageManager.Instance.IsRTL());
                foreach (string locale in new[] { "FA", "EN" })
                {
                    // The push token sent on reaching the city is answered first (a pending profile request drops the next).
                    run.Run(1);
                    GameManager before = run.Game;
                    WebSocket socket = WebSocketManager.Instance.ws;
                    GameObject.Find("GameManager").SendMessage("sendChangeLocaleRequest", locale);
                    GameObject.Find("yesNo").SendMessage("onYesClicked");
                    run.RunUntil(() => run.OnServer(p => p.Locale) == locale);
                    run.RunUntil(() => run.Game != before);
                    run.ReachCity();
                    Assert.Equal(locale == "FA", LanguageManager.Instance.IsRTL());
                    Assert.Equal(locale, PlayerPrefs.GetString("language"));
                    // The reload leaves the last session's socket open; a real server closes it when the player
                    // connects again (1008), which the stand-in does not, so it is closed here.
                    socket.Close();
                }
            }
        }
        finally
        {
            EngineHost.Logged -= logged;
        }
        // The old scene's buildings are unloaded after the new scene has loaded: their OnDestroy finds a GameManager.
        Assert.Empty(exceptions);
    }

    [Fact]
    public void SoundTogglesAreSavedAndMuteTheirSourcesAndTheMapPansAndZooms()
    {
        using (var run = new GameRun())
        {
            run.Registered((s, p) => p.NickName = "player");
            run.ReachCity();
            run.Run(0.2);
            GameObject sound = GameObject.Find("settingsDialog/sound");
            GameObject music = GameObject.Find("settingsDialog/music");
            run.Run(0.5);
            soundHandler sounds = Camera.main.GetComponent<soundHandler>();
            Assert.Equal(new Vector3(1050, 0, 0), sound.transform.Find("badge").localPosition);
            Assert.False(sounds.effect.mute);

            sound.SendMessage("switchSound");
            music.SendMessage("switchMusic");
            run.Run(0.5);
            Assert.Equal(0, PlayerPrefs.GetInt("sfxState"));
            Assert.Equal(0, PlayerPrefs.GetInt("musicState"));
            Assert.True(sounds.effect.mute);
            Assert.True(sounds.ambient.mute);
            Assert.Equal(new Vector3(-9, -1, 0), music.transform.Find("badge").localPosition);
            sound.SendMessage("switchSound");
            run.Run(0.5);
            Assert.Equal(1, PlayerPrefs.GetInt("sfxState"));
            Assert.False(sounds.effect.mute);

            // The camera (its pan switched on in the scene) follows a drag and backs off with the scroll wheel.
            panCamera pan = Camera.main.GetComponent<panCamera>();
            EngineHost.RunFrame(0.02f);
            Vector3 start = pan.transform.position;
            Drag(new Vector3(640, 360, 0), new Vector3(740, 360, 0));
            Assert.True(pan.transform.position.x < start.x - 10);
            Input.SetAxis("Mouse ScrollWheel", -1f);
            EngineHost.RunFrame(0.02f);
            Input.SetAxis("Mouse ScrollWheel", 0f);
            Assert.Equal(start.z - 20, pan.transform.position.z, 3);

            // While a dialog is up the map stays put.
            Menu.showSettingsMenu();
            Vector3 held = pan.transform.position;
            Drag(new Vector3(640, 360, 0), new Vector3(740, 360, 0));
            Assert.Equal(held, pan.transform.position);
        }
    }

    [Fact]
    public void TheRateDialogComesAfterTheThirdWinAndEscapeOpensTheExitDialog()
    {
        using (var run = new GameRun())
        {
            run.ReachCity();
            run.Run(0.2);
            GameObject rate = GameObject.Find("commentMe");

            // Back in the city after a third won battle, the game asks once for a rating.
            PlayerPrefs.SetInt("comment", 3);
            run.Game.goToCityMode(true);
            Assert.Equal(0.5f, rate.GetComponent<ui_availibility_handler>().totalY);
            rate.SendMessage("onNoClicked");
            Assert.Equal(4, PlayerPrefs.GetInt("comment"));
            run.Game.goToCityMode(true);
            Assert.Equal(2f, rate.GetComponent<ui_availibility_handler>().totalY);

            ui_availibility_handler exit = GameObject.Find("exitDialog").GetComponent<ui_availibility_handler>();
            Input.SetKey(KeyCode.Escape, true);
            EngineHost.RunFrame(0.02f);
            Input.SetKey(KeyCode.Escape, false);
            Assert.Equal(0.5f, exit.totalY);
            Assert.False(run.Game.enablePan);
            Menu.hideExitDialog();
            Assert.Equal(10f, exit.totalY);
            Assert.True(run.Game.enablePan);
        }
    }

    [Fact]
    public void TheNextLoginGoesToTheServerAddressThePlayerSaved()
    {
        using (var run = new GameRun())
        {
            run.ReachCity();
            GameServerHost other = GameServerHost.Start(0);
            try
            {
                lock (other.State)
                    other.State.CreatePlayer("testuser2", "EN").NickName = "on the other server";
                urlSetter setter = GameObject.Find("urlSetter").GetComponent<urlSetter>();
                setter.urlField.text = other.BaseUrl;
                setter.UpdateUrl();
                Assert.Equal(Vector3.zero, setter.transform.localScale);
                Assert.Equal(other.BaseUrl, PlayerPrefs.GetString("URL_MASTER"));

                // The game starts again, as after a lost connection, and logs in there.
                GameManager first = run.Game;
                WebSocket firstSocket = WebSocketManager.Instance.ws;
                run.Game.ResetGame();
                run.RunUntil(() => run.Game != first);
                run.ReachCity();
                Assert.Equal("on the other server", run.Game.nickName);
                firstSocket.Close();
            }
            finally
            {
                WebSocketManager.Instance.ws.Close();
                other.Stop();
            }
        }
    }
}
