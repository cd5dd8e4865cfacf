/// <summary>
/// Message naming a barracks by id and type, with a gem-payment flag and the weapon items to build.
/// </summary>
public class BuildWeaponsListRequest : GeneralWebSocketMessage {
  public long barrackId;
  public int barrackType;
  public bool payWithGem;
  public System.Collections.Generic.List<WeaponBuildItem> weaponBuildItems;
}
