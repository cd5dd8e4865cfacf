using System.Collections.Generic;

/// <summary>
/// The castle layout: planks (woodsPosition), blocks and buildings by dot position, and the
/// level of each of the five materials (wood, stone, steel, diamond, red diamond).
/// </summary>
public class TowerDataObject {
  public List<BlockData> blocks = new List<BlockData>();
  public List<WoodData> woodsPosition = new List<WoodData>();
  public List<BuildingData> Buildings = new List<BuildingData>();
  public int[] MaterialLevels = new int[] { 1, 1, 1, 1, 1 };

  public BlockData getBlockById(int id) {
    return blocks.Find(t => t.id == id);
  }

  public void addBlockToTower(BlockData block) {
    blocks.Add(block);
  }

  /// <summary>
  /// index counts the buildings of one type (0, 1, ...). A building not listed yet (one just
  /// built) gets its entry here, which the callers then fill.
  /// </summary>
  public BuildingData findBuildingByType(BuildingHandler.BuildingTypes type, int index) {
    BuildingData found = Buildings.Find(t => t.buildingType == type && t.index == index);
    if (found == null) {
      found = new BuildingData(type, 0, index, 0, 0);
      Buildings.Add(found);
    }
    return found;
  }

  public class BlockData {
    public int id;
    public BlockHandler.BlockType blockType;
    public int position;
    public int index;
    public int level;

    public BlockData() {
    }

    public BlockData(BlockHandler.BlockType blockType, int position, int index, int id, int level) {
      this.blockType = blockType;
      this.position = position;
      this.index = index;
      this.id = id;
      this.level = level;
    }
  }

  /// <summary>
  /// A plank from dot (startX, startY) to dot (endX, endY); material is the material index.
  /// </summary>
  public class WoodData {
    public int startX;
    public int startY;
    public int endX;
    public int endY;
    public int material;

    public WoodData() {
    }

    public WoodData(int startX, int startY, int endX, int endY, int material) {
      this.startX = startX;
      this.startY = startY;
      this.endX = endX;
      this.endY = endY;
      this.material = material;
    }
  }

  public class BuildingData {
    public int id;
    public int position;
    public BuildingHandler.BuildingTypes buildingType;
    public int index;
    public int level2;

    public BuildingData() {
    }

    public BuildingData(BuildingHandler.BuildingTypes buildingType, int position, int index, int id, int level) {
      this.buildingType = buildingType;
      this.position = position;
      this.index = index;
      this.id = id;
      this.level2 = level;
    }
  }
}
