using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The offline tutorial of a new device: the fake profile and castle, the phase-one panels
/// (each button press is the goState method its panel's button calls), the planks, the barracks, a weapon,
/// the dummy battle, and the registration that follows.
/// </summary>
public class TutorialTests
{
    [Fact]
    public void NewDevicePlaysTheOfflineTutorialAndThenRegisters()
    {
        var errors = new List<string>();
        Action<string, string> logged = (kind, text) => { if (kind == "Exception") lock (errors) errors.Add(text); };
        EngineHost.Logged += logged;
        try
        {
            using (var run = new GameRun(null))
            {
                run.RunUntil(() => Shown("State1"));
                // Login said not_registered: the fake profile, and no socket.
                Assert.Equal(-1, run.Game.playerId);
                Assert.Equal(5000, run.Game.currentGold);
                Assert.Equal(50, run.Game.gemsPurchased - run.Game.gemsUsed);
                Assert.Empty(run.Server.State.PlayersByDevice);

                Press(run, "goState1_2", "goState2", "goState2_1");
                Vector3 hall = run.Game.townHallObj.transform.position + new Vector3(0, 10, 0);
                Drag(run, hall, hall + new Vector3(40, 0, 0));
                Assert.Equal(1472, run.Game.playerTowerObj.Buildings.First(b => b.buildingType == BuildingHandler.BuildingTypes.townHall).position);
                Drag(run, Find("State2.2/wood").transform.position, Find("State2.2/wood").transform.position);
                // The planks, dot by dot as the panels point them out: (31,0)-(31,8), (31,9)-(41,9), (41,8)-(41,0).
                foreach (int[] dot in new[] { new[] { 31, 0 }, new[] { 31, 8 }, new[] { 31, 9 }, new[] { 41, 9 }, new[] { 41, 8 }, new[] { 41, 0 } })
                    TapDot(run, dot[0], dot[1]);
                Assert.True(Shown("State4"));
                Assert.Equal(3, GameObject.FindGameObjectsWithTag("madeWood").Length);
                Assert.Equal(new[] { "1426-1434", "1435-1895", "1886-1894" },
                    run.Game.playerTowerObj.woodsPosition.Select(w => Math.Min(w.startX * 46 + w.startY, w.endX * 46 + w.endY) + "-" + Math.Max(w.startX * 46 + w.startY, w.endX * 46 + w.endY)).OrderBy(w => w));

                Press(run, "goState4_1", "goState4_2", "goState4_2_1", "goState4_3", "goState4_3_1", "goState4_4", "goState4_4_1", "goState5", "goState5_1", "goState5_2");
                Assert.Equal("#4", PlayerPrefs.GetString("newTutorialState"));
                Drag(run, Find("State5.2/build").transform.position, Find("State5.2/build").transform.position);
                Press(run, "goState5_4");
                run.Advance(1);
                Assert.True(Shown("State5.4"));
                // State5.5 hands straight on to goState6, whose press and fake create reply need the potential
                // barracks that goState5_5's press removes 0.2 s later; goState6 hides State5.5.
                SendToTutorial("goState5_5");
                SendToTutorial("goState6");
                run.Advance(62);
                Assert.Equal(1, run.Game.BarracksLevel[0]);
                Assert.True(Shown("State6"));
                Assert.False(Shown("State5.5"));

                Press(run, "goState6_1", "goState6_2", "goState6_3");
                Assert.True(Shown("State6.3"));
                Press(run, "goState6_4");
                Assert.True(Shown("State6.5"));
                run.Advance(32);
                Assert.True(Shown("State6.7"));
                // The granite built in the barracks (the fake profile's weapons are not read into the inventory).
                Assert.Equal(1, WeaponManager.Instance.getWeaponCountInInventory(WeaponManager.WeaponType.granite));

                Press(run, "goState7", "goStateFireBombGift", "goState8", "goState8_1", "goState8_2", "goState8_3");
                Assert.Equal("#7", PlayerPrefs.GetString("newTutorialState"));
                for (int shot = 0; shot < 4 && !Shown("State8.4"); shot++)
                {
                    Shoot(run);
                    run.Advance(3);
                }
                Assert.True(Shown("State8.4"));
                Assert.NotNull(GameObject.Find("WinDialog(Clone)"));

                Press(run, "goState8_5", "goState8_6", "goStateEnd");
                Assert.Equal("#8", PlayerPrefs.GetString("newTutorialState"));
                SendToTutorial("finishTutorial");
                run.ReachCity();
                // The reloaded game registered the device and took the server's profile over the socket.
                Assert.Equal(run.OnServer(p => p.Id), run.Game.playerId);
                Assert.Same(run.Server.State.PlayersByDevice["testuser2"], run.Server.State.PlayersByToken[PlayerPrefs.GetString("token")]);
                Assert.Equal(run.OnServer(p => p.Money), run.Game.currentGold);
            }
        }
        finally
        {
            EngineHost.Logged -= logged;
        }
        Assert.Empty(errors);
    }

    [Fact]
    public void SavedProgressResumesTheTutorialWithTheCastleAsItWasLeft()
    {
        using (var run = new GameRun("#4"))
        {
            run.RunUntil(() => Shown("State5"));
            Assert.Equal(-1, run.Game.playerId);
            Assert.Equal(1472, run.Game.playerTowerObj.Buildings.First(b => b.buildingType == BuildingHandler.BuildingTypes.townHall).position);
            Assert.Equal(3, GameObject.FindGameObjectsWithTag("madeWood").Length);
            Assert.False(Shown("State1"));
            Assert.False(Camera.main.GetComponent<panCamera>().enabled);
        }
    }

    static GameObject Find(string path)
    {
        return GameObject.Find("TutorialHandler/PhaseOneTutorial/" + path);
    }

    static bool Shown(string panel)
    {
        return Find(panel).activeSelf;
    }

    static void SendToTutorial(string method)
    {
        GameObject.Find("TutorialHandler/PhaseOneTutorial").SendMessage(method);
    }

    // The panels' buttons pressed one after the other, with the time a player takes to read each.
    static void Press(GameRun run, params string[] methods)
    {
        foreach (string method in methods)
        {
            SendToTutorial(method);
            run.Advance(2);
        }
    }

    // A finger pressed on the world point `from`, dragged to `to` and lifted (a tap where they are one): the panel's
    // tap target under it gets the mouse messages.
    static void Drag(GameRun run, Vector3 from, Vector3 to)
    {
        Input.SetMouse(Camera.main.WorldToScreenPoint(from), true);
        run.Advance(1);
        Input.SetMouse(Camera.main.WorldToScreenPoint(to), true);
        run.Advance(1);
        Input.SetMouse(Camera.main.WorldToScreenPoint(to), false);
        run.Advance(1);
    }

    // A tap on the castle grid's dot (x, y), as dotSelectionManager hands it on.
    static void TapDot(GameRun run, int x, int y)
    {
        GameObject.Find("InterfaceManager").GetComponent<dotSystemMaker>().getDotTouches()[x * 46 + y].Activate();
        run.Advance(1);
    }

    // A pull on the sling, through the panel's background (straight back, a little up: a flat shot at the castle's
    // foot), and a release; the shot flies until it hits and explodes.
    static void Shoot(GameRun run)
    {
        Vector3 press = new Vector3(300, 300, 0);
        Input.SetMouse(press, true);
        run.Advance(1);
        Input.SetMouse(press + new Vector3(-145, 8, 0), true);
        run.Advance(1);
        GameObject bullet = GameObject.FindGameObjectWithTag("bullet");
        Input.SetMouse(press + new Vector3(-145, 8, 0), false);
        run.RunUntil(() => bullet == null, 15);
    }
}
