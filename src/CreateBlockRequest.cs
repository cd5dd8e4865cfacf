/// <summary>
/// Message asking for a block of a given type, with a gem-payment flag.
/// </summary>
public class CreateBlockRequest : GeneralWebSocketMessage {
  public int type;
  public bool payWithGem;
}
