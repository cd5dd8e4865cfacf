/*
 * Unity component holding one battle report's data: attacker id and nickname, avatar, loot and oil
 * loot, percent, stars, rating, time, battle data and a weapon list. The revenge type, message id,
 * percent, star and attacker fields start at -1 instead of 0.
 */
using System.Collections;
using UnityEngine;

public class battleMessage : MonoBehaviour {
  public int revangeType = -1;
  public int messageId = -1;
  public int avatarId;
  public int loot;
  public int oilLoot;
  public int percent = -1;
  public int destructionStar = -1;
  public int attackerId = -1;
  public long time;
  public string attackerNickName = string.Empty;
  public int rating;
  public ArrayList battleData;
  public System.Collections.Generic.List<WeaponBuildItem> weaponList;
}
