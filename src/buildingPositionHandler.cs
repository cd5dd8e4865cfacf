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

    void placeBarracks()
    {
        GameObject barracks = Instantiate(GameManager.Instance.BarracksPrefabs[1]) as GameObject;
        BuildingHandler handler = barracks.GetComponent<BuildingHandler>();
        handler.intPosition = GameManager.Instance.availableBuildPos;
        handler.moveToPosition();
        GameManager.Instance.potentialBuildMode = true;
        handler.setBuff(BuildingHandler.BuffType.readyToBuildBuff);
    }
}
