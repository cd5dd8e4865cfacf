/// <summary>
/// New building entry: id, position and building type.
/// </summary>
public class NewBuildingsData {
  public long id;
  public int position;
  public int buildingType;
}
