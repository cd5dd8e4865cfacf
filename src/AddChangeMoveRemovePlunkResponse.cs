/// <summary>
/// Response that adds the castle's weight to the DefaultResponse fields.
/// </summary>
public class AddChangeMoveRemovePlunkResponse : DefaultResponse {
  public int castleWeight;
}
