/// <summary>
/// One inbox message. type picks how the client reads title and body (1 plain, 2 battle, 3
/// achievement, ...).
/// </summary>
public class Message {
  public long id;
  public int type;
  public string title;
  public string body;
  public string url;
  public string data;
  public int gemReward;
  public int xpReward;
}
