/*
 * Network message carrying a building's id, type, position and new position.
 */
using UnityEngine;

public class AddMoveBuildingRequest : GeneralWebSocketMessage
{
	public long id;
	public int buildingType;
	public int position;
	public int newPosition;
}
