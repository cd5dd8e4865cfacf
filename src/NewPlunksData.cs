/// <summary>
/// New plunk entry spanning a start and an end position, with a type.
/// </summary>
public class NewPlunksData {
  public int startPosition;
  public int endPosition;
  public int plunkType;
}
