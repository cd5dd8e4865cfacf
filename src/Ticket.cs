/// <summary>
/// A ticket the player owns; name is a key of PatchManager.RewardSDs.
/// </summary>
public class Ticket {
  public long id;
  public string name;
}
