/// <summary>
/// Wraps the list of VIP static data entries.
/// </summary>
public class StaticDataVIPResponse {
  public System.Collections.Generic.List<VIPStaticData> vipStaticDatas;
}
