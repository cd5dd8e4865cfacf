/// <summary>
/// One news item.
/// </summary>
public class News {
  public long id;
  public string title;
  public string body;
  public string url;
  public string imageUrl;
}
