/*
 * Network message carrying a block's id, type, position and new position.
 */
using UnityEngine;

public class AddMoveRemoveBlockRequest : GeneralWebSocketMessage {
  public int id;
  public int blockType;
  public int position;
  public int newPosition;
}
