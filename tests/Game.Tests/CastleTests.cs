using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The castle: editing planks, saving, forging blocks, placing them, and test-firing.</summary>
public class CastleTests
{
    /// <summary>
    /// The game in city mode, for a named player (so no nickname dialog). With arrange, the server holds the player
    /// before the game logs in, changed as the test needs.
    /// </summary>
    static GameRun Start(Action<ServerState, PlayerState> arrange = null)
    {
        var run = new GameRun("#8");
        run.Registered((s, p) => { p.NickName = "Builder"; arrange?.Invoke(s, p); });
        run.ReachCity();
        run.Run(0.1);
        return run;
    }

    static void Press(string button, string method)
    {
        GameObject.Find(button).SendMessage(method);
    }

    static string Toast()
    {
        return GameObject.Find("toastMessage").GetComponentInChildren<tk2dTextMesh>().text;
    }

    /// <summary>The mouse at the world point (x, y), held or not, for a frame.</summary>
    static void Mouse(float x, float y, bool held)
    {
        Input.SetMouse(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)), held);
        EngineHost.RunFrame(0.02f);
    }

    /// <summary>A tap on the dot at (x, y): a press and a release at its point, as a player does.</summary>
    static void Tap(int x, int y)
    {
        Tap(new Vector3(x * 5, y * 5, 0));
    }

    static void Tap(Vector3 at)
    {
        Mouse(at.x, at.y, true);
        Mouse(at.x, at.y, false);
    }

    /// <summary>A tap at the world point, then on the button that the menu it opens makes from the UIOPrefabs prefab.</summary>
    static void TapMenuButton(GameRun run, Vector3 at, string prefab, string method)
    {
        Tap(at);
        run.Run(0.2);
        GameObject.Find(prefab + "(Clone)").SendMessage(method);
    }

    /// <summary>The plank built by a last tap on (x, y).</summary>
    static GameObject PlankTo(int x, int y)
    {
        return GameObject.FindGameObjectsWithTag("madeWood").Single(w => w.GetComponent<woodSelfManager>().intX1 == x && w.GetComponent<woodSelfManager>().intY1 == y);
    }

    [Fact]
    public void EditingPlanksKeepsTheServersCastleAndWeight()
    {
        // A level-3 town hall holds stone at level 1.
        using (var run = Start((s, p) => p.Buildings.First(b => b.Type == BuildingHandler.BuildingTypes.townHall).Level = 3))
        {
            Press("castleButtons", "goToTowerEditing");
            Assert.True(run.Game.towerEditingMode);

            Tap(2, 1);
            Tap(2, 5);
            run.RunUntil(() => run.Game.towerWeight == 4);
            Assert.Contains(run.OnServer(p => p.Plunks.ToList()), k => k.startPosition == 2 * 46 + 5 && k.endPosition == 2 * 46 + 1 && k.plunkType == 0);
            Assert.Equal("4/ ^cfa1f2000", GameObject.Find("weightText").GetComponent<tk2dTextMesh>().text);

            GameObject plank = PlankTo(2, 5);
            plank.GetComponent<woodSelectManager>().select();
            Press("materials/stone", "setThat");
            run.RunUntil(() => run.Game.towerWeight == 5);
            Assert.Equal(1, run.OnServer(p => p.Plunks.Single(k => k.startPosition == 2 * 46 + 5).plunkType));
            Assert.True(plank == null);
            GameObject stone = PlankTo(2, 5);
            Assert.NotNull(stone.GetComponent<stoneLevelManager>());

            var selection = GameObject.Find("Managers").GetComponent<dotSelectionManager>();
            selection.LastSelectedWood = stone.GetComponent<woodSelectManager>();
            selection.deleteLastSelectedWood();
            run.RunUntil(() => run.Game.towerWeight == 3);
            Assert.Equal(3, run.OnServer(p => p.Plunks.Count));
            Assert.True(stone == null);

            Press("castleButtons", "clearTower");
            Press("yesNo", "onYesClicked");
            run.RunUntil(() => run.OnServer(p => p.Plunks.Count) == 0);
            Assert.Empty(run.Game.woods);
            Assert.Equal(0, run.Game.towerWeight);

            Press("castleButtons", "goToCityMode");
            Assert.True(run.Game.cityMode);
            Assert.False(run.Game.towerEditingMode);
        }
    }

    [Fact]
    public void OfTwoPlanksMeetingAtAJointTheTappedOneIsChangedAndRemoved()
    {
        // The server's castle holds two planks that start at the dot (2, 1): one up to (2, 5), one across to (6, 1).
        using (var run = Start((s, p) =>
        {
            p.Buildings.First(b => b.Type == BuildingHandler.BuildingTypes.townHall).Level = 3;
            p.Plunks.Add(new NewPlunksData { startPosition = 2 * 46 + 1, endPosition = 2 * 46 + 5 });
            p.Plunks.Add(new NewPlunksData { startPosition = 2 * 46 + 1, endPosition = 6 * 46 + 1 });
        }))
        {
            var planks = run.Game.playerTowerObj.woodsPosition;
            Press("castleButtons", "goToTowerEditing");
            Tap(4, 1);
            Press("materials/stone", "setThat");
            run.RunUntil(() => run.OnServer(p => p.Plunks.Single(k => k.endPosition == 6 * 46 + 1).plunkType) == 1);
            Assert.Equal(1, planks.Single(w => w.endX == 6).material);
            Assert.Equal(0, planks.Single(w => w.endY == 5).material);

            run.Run(0.2);
            Tap(4, 1);
            Press("Managers", "deleteLastSelectedWood");
            run.RunUntil(() => run.OnServer(p => p.Plunks.Count) == 4);
            Assert.DoesNotContain(planks, w => w.endX == 6);
            Assert.Contains(planks, w => w.endY == 5);
        }
    }

    [Fact]
    public void SavingTheCastle()
    {
        using (var run = Start())
        {
            Press("castleButtons", "goToTowerEditing");
            Tap(2, 1);
            Tap(2, 5);
            run.RunUntil(() => run.Game.towerWeight == 4);
            Assert.True(run.Game.unsavedCastle);

            Press("castleButtons", "saveTower");
            run.RunUntil(() => run.Game.justSaved);
            Assert.False(run.Game.unsavedCastle);
            Assert.Equal(LanguageManager.Instance.GetText(LanguageManager.ShowableMessages.save_castle_data), Toast());
        }
    }

    [Fact]
    public void ACastleHeavierThanTheTownHallCarriesIsNotSaved()
    {
        using (var run = Start())
        {
            // The server's castle weighs what a level-1 town hall carries: the three planks and 997 more.
            run.OnServer(p =>
            {
                for (int i = 0; i < 997; i++)
                    p.Plunks.Add(new NewPlunksData { startPosition = i % 58 * 46 + 10 + i / 58, endPosition = i % 58 * 46 + 11 + i / 58 });
                return 0;
            });
            Press("castleButtons", "goToTowerEditing");
            Tap(2, 1);
            Tap(2, 5);
            run.RunUntil(() => run.Game.towerWeight == 1001);

            Press("castleButtons", "saveTower");
            run.RunUntil(() => Toast() == "Max Castle Weight Reached!");
            Assert.False(run.Game.justSaved);
            Assert.True(run.Game.unsavedCastle);

            var selection = GameObject.Find("Managers").GetComponent<dotSelectionManager>();
            selection.LastSelectedWood = PlankTo(2, 5).GetComponent<woodSelectManager>();
            selection.deleteLastSelectedWood();
            run.RunUntil(() => run.Game.towerWeight == 1000);
            Press("castleButtons", "saveTower");
            run.RunUntil(() => run.Game.justSaved);
        }
    }

    [Fact]
    public void ForgingAndUpgradingABlockSpendsShardsGoldAndOil()
    {
        using (var run = Start((s, p) => { p.Shards.redCount = 30; s.AddBuilding(p, BuildingHandler.BuildingTypes.armory, 45 * 46); }))
        {
            // The armory's menu button opens the forge; the armory stands on dot 45, 25 units wide.
            TapMenuButton(run, new Vector3(45 * 5 + 12.5f, 2.5f, 0), "ArmoryButton", "showArmoryDialog");
            run.RunUntil(() => GameObject.Find("shards_count_in_armory").GetComponent<tk2dTextMesh>().text != "");
            Assert.Equal("30", GameObject.Find("Forgery/ShardList").transform.GetChild(1).Find("count").GetComponent<tk2dTextMesh>().text);

            // A level-1 red block: 10 red shards, 1000 gold, and 500 oil the player lacks, paid in 14 gems.
            Press("Forgery/redBlock", "seleckBlock");
            Press("Forgery", "startForge");
            run.RunUntil(() => run.Game.currentGold == 4000);
            Assert.Equal(14, run.Game.gemsUsed);
            Assert.Equal(new[] { (1, 1) }, run.OnServer(p => p.BlockItems.Select(b => (b.type, b.level)).ToArray()));
            Assert.Equal((20, 4000, 0, 14), run.OnServer(p => (p.Shards.redCount, p.Money, p.Oil, p.GemsUsed)));

            // The forge shows the new block in its upgrade list; level 2 takes 15 red shards, 2000 gold, and
            // 1000 oil, which the game offers for 23 gems.
            run.Advance(9);
            run.RunUntil(() => GameObject.Find("BlockUpgradeList").transform.childCount == 1);
            GameObject.Find("BlockUpgradeList").transform.GetChild(0).SendMessage("seleckBlock");
            Press("Forgery", "startForge");
            Assert.Equal("23", GameObject.Find("GemDialog/gemButton").GetComponentInChildren<tk2dTextMesh>().text);
            Press("GemDialog", "onGemClicked");
            run.RunUntil(() => run.Game.currentGold == 2000);
            Assert.Equal(14 + 23, run.Game.gemsUsed);
            Assert.Equal(2, run.OnServer(p => p.BlockItems.Single().level));
            Assert.Equal(5, run.OnServer(p => p.Shards.redCount));
        }
    }

    [Fact]
    public void ForgingWithoutTheShardsIsRefused()
    {
        using (var run = Start((s, p) => p.Shards.redCount = 9))
        {
            run.Game.displayMenu.showArmoryMenu();
            Press("Forgery/redBlock", "seleckBlock");
            Press("Forgery", "startForge");
            run.RunUntil(() => Toast() == "Not Enough Shards");
            Assert.Equal(5000, run.Game.currentGold);
            Assert.Equal((0, 9, 5000, 0), run.OnServer(p => (p.BlockItems.Count, p.Shards.redCount, p.Money, p.GemsUsed)));
        }
    }

    /// <summary>
    /// With a block forged, the block is placed from the placement dialog, where the server finds room (118)
    /// and takes it (108). Returns the block in the castle.
    /// </summary>
    static BlockHandler PlaceBlock(GameRun run)
    {
        run.Game.displayMenu.showBlockPlacmentMenu();
        run.RunUntil(() => GameObject.Find("BlockScroll/BlockPlacementPos").GetComponentInChildren<selectBlockHandler>() != null);
        GameObject.Find("BlockScroll/BlockPlacementPos").GetComponentInChildren<selectBlockHandler>().seleckBlock();
        run.RunUntil(() => run.OnServer(p => p.Blocks.Count) == 1);
        return run.Game.blocks.Single().GetComponent<BlockHandler>();
    }

    /// <summary>The block tapped where it lies (over a dot), which selects it, then pressed there, dragged to a place and let go.</summary>
    static void Drop(BlockHandler block, float x, float y)
    {
        Vector3 at = block.transform.position;
        foreach (bool held in new[] { true, false, true })
            Mouse(at.x, at.y, held);
        Mouse(x, y, true);
        Mouse(x, y, false);
    }

    static void ForgedRedBlock(ServerState s, PlayerState p)
    {
        p.BlockItems.Add(new BlockItem { id = s.NewId(), type = (int)BlockHandler.BlockType.Red, level = 1 });
    }

    [Fact]
    public void PlacingMovingAndRemovingABlock()
    {
        using (var run = Start((s, p) => p.BlockItems.Add(new BlockItem { id = s.NewId(), type = (int)BlockHandler.BlockType.Blue, level = 1 })))
        {
            BlockHandler block = PlaceBlock(run);
            // A blue block shields itself from fire and shows its water effect.
            run.RunUntil(() => block.BlueEffect.activeSelf);
            Assert.Contains(block, block.GetComponent<BuffHandler>().Blues);
            // The first free place, row 1 of column 1: the dot at (5, 5).
            Assert.Equal(new Vector3(5, 5, 0), block.transform.position);
            Assert.Equal(47, run.OnServer(p => p.Blocks.Single().position));
            Assert.Equal(47, run.Game.playerTowerObj.getBlockById(block.id).position);

            Drop(block, 31, 19);
            Assert.Equal(new Vector3(30, 20, 0), block.transform.position);
            run.RunUntil(() => run.OnServer(p => p.Blocks.Single().position) == 6 * 46 + 4);
            Assert.Equal(block.id, run.Game.selectedBuildingId);

            // The block's menu: its info button shows the block's stats, its remove button takes it out of the castle.
            TapMenuButton(run, block.transform.position, "InfoButton", "showInfoDialog");
            Assert.Equal("Blue Block level 1", GameObject.Find("WeaponInfoDialog/title").GetComponent<tk2dTextMesh>().text);
            Press("InterfaceManager", "hideWeaponInfoDialogByIndexAndShowBarracks");
            TapMenuButton(run, block.transform.position, "RemoveBlockButton", "removeBlockFromCastle");
            run.RunUntil(() => run.Game.blocks.Count == 0);
            Assert.Empty(run.OnServer(p => p.Blocks));
            Assert.Empty(run.Game.playerTowerObj.blocks);
            Assert.True(block == null);
        }
    }

    [Fact]
    public void ABlockMovedOntoTheTownHallGoesBack()
    {
        using (var run = Start(ForgedRedBlock))
        {
            BlockHandler block = PlaceBlock(run);
            // The town hall stands on dot (32, 0), 40 units wide.
            Drop(block, 170, 20);
            run.RunUntil(() => Toast() == "Invalid Position");
            run.RunUntil(() => block.transform.position == new Vector3(5, 5, 0));
            Assert.Equal(47, block.intPosition);
            Assert.Equal(47, run.OnServer(p => p.Blocks.Single().position));
        }
    }

    [Fact]
    public void TestFiringTheCastleStaysOnTheDevice()
    {
        using (var run = Start((s, p) => s.AddBuilding(p, BuildingHandler.BuildingTypes.barracks, 44 * 46)))
        {
            Press("castleButtons", "goToTowerEditing");
            int sent = WebSocketManager.Instance.messageToken;

            Press("castleButtons", "playtower");
            Assert.True(run.Game.testMode);
            Assert.All(run.Game.woods, w => Assert.True(w.GetComponent<Rigidbody2D>().simulated));
            GameObject[] weapons = GameObject.FindGameObjectsWithTag("battleWeaponButton");
            Assert.NotEmpty(weapons);
            Assert.All(weapons, w => Assert.Equal("-", w.transform.Find("count").GetComponent<tk2dTextMesh>().text));

            // A hit breaks a plank; reset builds the castle again from its layout.
            run.Game.woods[0].GetComponent<wood_health_manager>().health = 0;
            run.Run(0.1);
            Assert.Equal(2, GameObject.FindGameObjectsWithTag("madeWood").Length);
            Press("castleButtons", "resetTower");
            run.Run(0.1);
            Assert.Equal(3, GameObject.FindGameObjectsWithTag("madeWood").Length);
            Assert.All(run.Game.woods, w => Assert.True(w.GetComponent<Rigidbody2D>().simulated));

            Press("castleButtons", "returnToEditing");
            run.Run(0.1);
            Assert.False(run.Game.testMode);
            Assert.True(run.Game.towerEditingMode);
            Assert.All(run.Game.woods, w => Assert.False(w.GetComponent<Rigidbody2D>().simulated));
            Assert.Equal(sent, WebSocketManager.Instance.messageToken);
        }
    }
}
