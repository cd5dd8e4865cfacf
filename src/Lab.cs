/// <summary>
/// Pairs a lab's current item data with its upgrade state.
/// </summary>
public class Lab {
  public LabItem current;
  public Upgrade upgrade;
}
