/// <summary>
/// Response wrapping a list of News items.
/// </summary>
public class NewsListResponse : DefaultResponse {
  public System.Collections.Generic.List<News> news;
}
