/// <summary>
/// Weapon record made of three integer fields and one boolean field.
/// </summary>
public class Weapon {
  public int c;
  public int l;
  public int t;
  public bool u;
}
