/// <summary>
/// An achievement by name and reached level.
/// </summary>
public class Achievement {
  public string name;
  public int level;
}
