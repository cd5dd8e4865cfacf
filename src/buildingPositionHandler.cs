using UnityEngine;
using System;

/// <summary>
/// Places a new building as a potential building: the kind's level 1 prefab (building) at the
/// available build position, with the build-or-not sign whose build button
/// (BuildPotentialBuildingHandler) sends the create request. Each item of the building dialog
/// places its kind; BuildingPositionManager places the tutorial's first barracks.
/// </summary>
public class buildingPositionHandler : MonoBehaviour {

    public GameObject building;

    /// <summary>
    /// The building dialog's item: the available position for its kind is asked for first
    /// (command FIRST_VALID_POS), and the building is placed when the reply has stored it.
    /// </summary>
    public void makeBuilding()
    {
        askAvailablePosition(() => placeBuilding());
    }

    /// <summary>
    /// now places it at once at the last known available position. Otherwise the available position
    /// is asked for first and the barracks is placed when the reply has stored it; phaseOneHandler
    /// queues that reply itself.
    /// </summary>
    public void makeBarracks(bool now)
    {
        if (now)
        {
            placeBarracks();
            return;
        }
        askAvailablePosition(placeBarracks);
    }

    void askAvailablePosition(Action place)
    {
        FindAvailablePositionRequest request = new FindAvailablePositionRequest();
        request.command = (int)WebSocketCommand.Command.FIRST_VALID_POS;
        request.buildingType = (int)building.GetComponent<BuildingHandler>().type;
        WebSocketManager.Instance.ConvertToMsgPckAndSend(request, new object[] { place });
    }

    BuildingHandler placeBuilding()
    {
        GameManager gm = GameManager.Instance;
        BuildingHandler handler = (Instantiate(building) as GameObject).GetComponent<BuildingHandler>();
        handler.index = -1;
        handler.intPosition = gm.availableBuildPos;
        handler.moveToPosition();
        gm.potentialBuildMode = true;
        handler.setBuff(BuildingHandler.BuffType.readyToBuildBuff);
        return handler;
    }

    /// <summary>
    /// The barracks takes the slot the create reply fills (WebSocketManager.handleMakeBarracksWSReq),
    /// with the slot's entry in the tower file, which that reply and BuildingHandler write through.
    /// </summary>
    void placeBarracks()
    {
        GameManager gm = GameManager.Instance;
        BuildingHandler handler = placeBuilding();
        handler.index = gm.BarracksLevel[0] > 0 ? 1 : 0;
        gm.playerTowerObj.Buildings.Add(new TowerDataObject.BuildingData(BuildingHandler.BuildingTypes.barracks, handler.intPosition, handler.index, 0, 0));
    }
}
