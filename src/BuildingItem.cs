/// <summary>
/// Current state of one building, as held by the building wrappers (Armory, Barrack, ...).
/// </summary>
public class BuildingItem {
  public long id;
  public int level;
  public long townId;
  public bool updating;
  public long upgradeId;
}

/// <summary>
/// Armory, barracks, gold storage, lab, oil storage and town hall items add no fields of their own;
/// each subclass only gives that kind of building its own type.
/// </summary>
public class ArmoryItem : BuildingItem {
}

public class BarracksItem : BuildingItem {
}

/// <summary>
/// Gold mines and oil drills both carry boosted; only the mine also keeps currentMoney.
/// </summary>
public class GoldMineItem : BuildingItem {
  public bool boosted;
  public int currentMoney;
}

public class GoldStorageItem : BuildingItem {
}

public class InventoryItem : BuildingItem {
  public int usedWeaponSpace;
}

public class LabItem : BuildingItem {
}

public class OilBarracksItem : BuildingItem {
  /// <summary>
  /// Only the oil barracks keeps a slot count; BarracksItem has none.
  /// </summary>
  public int weaponSlotCount;
}

public class OilDrillItem : BuildingItem {
  public bool boosted;
}

public class OilStorageItem : BuildingItem {
}

public class TownHallItem : BuildingItem {
}
