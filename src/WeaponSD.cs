/// <summary>
/// Weapon static data, one record per weapon and level, grouped by name in WeaponManager.WeaponType
/// order. Records of StaticDataWeaponResponse.weaponSD ("weaponPatch").
/// </summary>
public class WeaponSD {
  public string name;
  public int type;
  public int barracksLevelRequired;
  public int laboratoryLevelRequired;
  public int researchTime;
  public int researchCost;
  public int buildingCost;
  public int buildingTime;
  public int housingSpace;
}

/// <summary>
/// A weapon's physics at one level, keyed by (name, level). Records of
/// StaticDataWeaponResponse.weaponPSD.
/// </summary>
public class WeaponPhysicalSD {
  public string name;
  public int level;
  public float mass;
  public float damage;
  public float fixSpeed;
  public float radius;
  public float force;
  public float power;
  public float threshold;
  public float dps;
  public float dpsTime;
  public int ammo;
}
