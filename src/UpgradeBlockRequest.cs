/// <summary>
/// Message naming a block by id, with a gem-payment flag.
/// </summary>
public class UpgradeBlockRequest : GeneralWebSocketMessage {
  public long id;
  public bool payWithGem;
}
