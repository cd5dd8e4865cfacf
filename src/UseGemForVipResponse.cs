/// <summary>
/// Gem-used response that adds a level and the VIP gems used.
/// </summary>
public class UseGemForVipResponse : DefaultPlayerGemUsedResponse {
  public int level;
  public int vipGemUsed;
}
