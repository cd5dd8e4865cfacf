using UnityEngine;

/// <summary>
/// One building's place, as listed in UpdateCastleInfoRequest.
/// </summary>
public class BuildingUpdateInfo {
  public long id;
  public Vector3 location;
}

public class TownHallUpdateInfo : BuildingUpdateInfo {
}

public class BarrackUpdateInfo : BuildingUpdateInfo {
}

public class LabUpdateInfo : BuildingUpdateInfo {
}

public class OilBarrackUpdateInfo : BuildingUpdateInfo {
}

public class OilDrillUpdateInfo : BuildingUpdateInfo {
}

public class GoldStorageUpdateInfo : BuildingUpdateInfo {
}

public class OilStorageUpdateInfo : BuildingUpdateInfo {
}

public class GoldMineUpdateInfo : BuildingUpdateInfo {
}

public class ArmoryUpdateInfo : BuildingUpdateInfo {
}

public class InventoryUpdateInfo : BuildingUpdateInfo {
}

/// <summary>
/// A defensive tower: its type and its x/y place.
/// </summary>
public class TowerUpdateInfo {
  public long id;
  public float x;
  public float y;
  public int type;
}
