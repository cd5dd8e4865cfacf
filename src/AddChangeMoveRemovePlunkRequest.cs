/*
 * Network message holding a plunk's start and end positions, their new values and a type.
 */
using UnityEngine;

public class AddChangeMoveRemovePlunkRequest : GeneralWebSocketMessage
{
    public int startPosition;
    public int endPosition;
    public int newStartPosition;
    public int newEndPosition;

  public int plunkType;
  public AddChangeMoveRemovePlunkRequest()
  {

  }
}
