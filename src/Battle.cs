/// <summary>
/// One past battle in the attack or defence list. battleData is a MessagePack list of
/// WeaponBuildItem, or null.
/// </summary>
public class Battle {
  public long id;
  public int type;
  public long attackerId;
  public string attackerNickName;
  public int attackerAvatarId;
  public string defenderNickName;
  public int defenderAvatarId;
  public int goldLoot;
  public int oilLoot;
  public int destructionPercent;
  public int destructionStar;
  public int winRating;
  public long endTime;
  public byte[] battleData;
}
