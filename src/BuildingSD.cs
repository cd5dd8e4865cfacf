/// <summary>
/// Building static data, one record per level (the list index is the level). These are the
/// records of StaticDataBuildingResponse, read by PatchManager from "buildingPatch". Costs are
/// gold unless named oil; times are in seconds.
/// </summary>
public class townHallSD {
  public int health;
  public int buildCost;
  public int buildTime;
  public int playerLevelRequired;
  public int castleHeight;
  public int castleWeight;
  public int goldMineCount;
  public int goldBoxCount;
  public int oilDrillCount;
  public int oilStorageCount;
  public int barracksCount;
  public int oilBarracksCount;
}

/// <summary>
/// lastAvailableWeapon is the server weapon type this level unlocks.
/// </summary>
public class barracksSD {
  public int level;
  public int health;
  public int buildCost;
  public int buildTime;
  public int townHallLevelRequired;
  public int lastAvailableWeapon;
}

public class oilBarracksSD {
  public int level;
  public int health;
  public int buildCost;
  public int buildTime;
  public int townHallLevelRequired;
  public int lastAvailableWeapon;
}

public class goldMineSD {
  public int health;
  public int buildCost;
  public int buildTime;
  public int townHallLevelRequired;
  public int capacity;
  public int productionRatePh;
}

public class oilDrillSD {
  public int health;
  public int buildCost;
  public int buildTime;
  public int townHallLevelRequired;
  public int capacity;
  public int productionRatePh;
}

public class goldStorageSD {
  public int health;
  public int buildCost;
  public int buildTime;
  public int townHallLevelRequired;
  public int goldCapacity;
}

public class oilStorageSD {
  public int health;
  public int buildCost;
  public int buildTime;
  public int townHallLevelRequired;
  public int oilCapacity;
}

public class labSD {
  public int health;
  public int buildCost;
  public int buildTime;
  public int townHallLevelRequired;
}

public class armorySD {
  public int level;
  public int health;
  public int buildGoldCost;
  public int buildOilCost;
  public int buildTime;
  public int townHallLevelRequired;
  public int shardCapacity;
}

public class inventorySD {
  public int health;
  public int buildCost;
  public int buildTime;
  public int townHallLevelRequired;
  public int weaponSpace;
}
