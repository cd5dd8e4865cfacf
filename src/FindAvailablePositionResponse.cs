/// <summary>
/// Response that adds a single integer position to the default fields.
/// </summary>
public class FindAvailablePositionResponse : DefaultResponse {
  public int position;
}
