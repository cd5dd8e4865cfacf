/// <summary>
/// Message carrying weapon build items and a gem-payment flag.
/// </summary>
public class ProcessWeaponQueueRequest : GeneralWebSocketMessage {
  public System.Collections.Generic.List<WeaponBuildItem> weaponBuildItems;
  public bool payWithGem;
}
