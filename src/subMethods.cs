/*
 * Forwards this object's mouse events to the object chosen by selectMethod, then tells
 * phaseOneHnadler, by SendMessage, which tutorial step comes next. For the town hall, OnMouseDown
 * selects it, OnMouseDrag forwards the drag and OnMouseUp snaps it to a fixed spot, so OnMouseDown
 * must run first to set tempGameObject. Thrower events are ignored while the handler's bulletOnAir
 * is true.
 */
using UnityEngine;
using System.Linq;
public class subMethods : MonoBehaviour {
	public enum methods{moving_TownHall,selectWood,saveTower,build,thrower};
	public methods selectMethod;
	public GameObject phaseOneHnadler;
	public GameObject woodselector;
	public GameObject saveTowerBtn;
	public GameObject build;
	public GameObject thrower;
	GameObject tempGameObject;
	private Vector3 screenPoint;
	private Vector3 offset;
	private Vector3 TownhallDragStartPosition;
	private void OnMouseDown() {
		switch (selectMethod){
		case methods.moving_TownHall:
			// Every building of type 0 is selected, and if there are several, tempGameObject keeps
			// the last one.
			GameObject[] items = GameObject.FindGameObjectsWithTag("building");
			foreach (GameObject item in items) {
				if((int)item.GetComponent<BuildingHandler>().type == 0){
					tempGameObject = item;
					item.GetComponent<BuildingHandler>().meSelect = true;
					item.GetComponent<BuildingHandler>().calculateZone();
					GameManager.Instance.selectedBuildingName = BuildingHandler.BuildingTypes.townHall;
					GameManager.Instance.selectedBuildingIndex = 0;
					GameManager.Instance.selectedBuildingId = GameManager.Instance.townHallId;
					item.GetComponent<BuildingHandler>().selectBuilding();
					item.SendMessage ("OnMouseDown");
					TownhallDragStartPosition = item.transform.position;
				}
			}
			break;
		case methods.selectWood:
			woodselector.SendMessage ("setThis");
			phaseOneHnadler.SendMessage("goState3_1");
			break;
		case methods.saveTower:
			saveTowerBtn.SendMessage("saveTower");
			phaseOneHnadler.SendMessage("goState3_6");
			break;
		case methods.build:
			build.SendMessage("showBuildingMenu");
			phaseOneHnadler.SendMessage("goState5_3");
			break;
		case methods.thrower:
			if(!phaseOneHnadler.GetComponent<phaseOneHandler>().bulletOnAir){
				this.thrower.SendMessage("OnMouseDown");
				phaseOneHnadler.SendMessage("goState8_4");
			}
			break;
		}
	}
	private void OnMouseDrag() {
		switch (selectMethod){
		case methods.moving_TownHall:
			tempGameObject.GetComponent<BuildingHandler>().downCalled = true;
			tempGameObject.SendMessage ("OnMouseDrag");
			break;
		case methods.thrower:
			if(!phaseOneHnadler.GetComponent<phaseOneHandler>().bulletOnAir){
			this.thrower.SendMessage("OnMouseDrag");
		}
			break;
		}
	}
	private void OnMouseUp() {
		switch (selectMethod){
		case methods.moving_TownHall:
			// A move of under 2 units counts as no drag: the town hall stays selected and the step
			// does not advance.
			if(Vector2.Distance(tempGameObject.transform.position, TownhallDragStartPosition)<2){
				return;
			}
			// Snaps both the scene object and the tower data to the fixed town hall spot, 1472 in
			// tower positions. PrepareFakeCastleResponse uses the same spot after this step.
			tempGameObject.transform.position = new Vector3(180,0,0);
			GameManager.Instance.playerTowerObj.Buildings.First(t=>t.buildingType == BuildingHandler.BuildingTypes.townHall).position = 1472;
			tempGameObject.SendMessage ("OnMouseUp");
			tempGameObject.GetComponent<BuildingHandler>().meSelect = false;
			GameManager.Instance.HideBottomMenus();
	           GameManager.Instance.ShowBottomMenus();
	           GameManager.Instance.selectedBuildingName = BuildingHandler.BuildingTypes.none;
			GameManager.Instance.setDotsVisible(false);
			phaseOneHnadler.SendMessage("goState2_2");
			break;
		case methods.thrower:
			if(!phaseOneHnadler.GetComponent<phaseOneHandler>().bulletOnAir){
				this.thrower.SendMessage("OnMouseUp");
				phaseOneHnadler.SendMessage("resetThrower");
				phaseOneHnadler.SendMessage("startBattleCheck");
				Camera.main.GetComponent<soundHandler>().runEffect("fireWoosh");
				// Set only after a throw is forwarded, so any further thrower presses, drags and
				// releases are ignored while it is true.
				phaseOneHnadler.GetComponent<phaseOneHandler>().bulletOnAir = true;
			}
			break;
		}
	}
	void Update () {
	}
}
