using UnityEngine;
using System;

/// <summary>
/// Places the tutorial's first barracks as a potential building: a level 1 barracks
/// ("Barracks1(Clone)") at the available build position, with the build-or-not sign whose build
/// button (BuildPotentialBuildingHandler) sends the create request.
/// </summary>
public class buildingPositionHandler : MonoBehaviour {

    /// <summary>
    /// now places it at once at the last known available position. Otherwise the available position
    /// is asked for first (command FIRST_VALID_POS) and the barracks is placed when the
    /// reply has stored it; phaseOneHandler queues that reply itself.
    /// </summary>
    public void makeBarracks(bool now)
    {
        if (now)
        {
            placeBarracks();
            return;
        }
        FindAvailablePositionRequest request = new FindAvailablePositionRequest();
        request.command = (int)WebSocketCommand.Command.FIRST_VALID_POS;
        request.buildingType = (int)BuildingHandler.BuildingTypes.barracks;
        Action place = placeBarracks;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, new object[] { place });
    }

    /// <summary>
    /// The barracks takes the slot the create reply fills (WebSocketManager.handleMakeBarracksWSReq),
    /// with the slot's entry in the tower file, which that reply and BuildingHandler write through.
    /// </summary>
    void placeBarracks()
    {
        GameManager gm = GameManager.Instance;
        GameObject barracks = Instantiate(gm.BarracksPrefabs[1]) as GameObject;
        BuildingHandler handler = barracks.GetComponent<BuildingHandler>();
        handler.index = gm.BarracksLevel[0] > 0 ? 1 : 0;
        handler.intPosition = gm.availableBuildPos;
        gm.playerTowerObj.Buildings.Add(new TowerDataObject.BuildingData(BuildingHandler.BuildingTypes.barracks, handler.intPosition, handler.index, 0, 0));
        handler.moveToPosition();
        GameManager.Instance.potentialBuildMode = true;
        handler.setBuff(BuildingHandler.BuffType.readyToBuildBuff);
    }
}
