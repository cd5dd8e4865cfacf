/// <summary>
/// Money, oil and gem response that adds a queue string and a weapon-build end time.
/// </summary>
public class WeaponQueueProcessResponse : DefaultPlayerMoneyOilGemUsedResponse {
  public string queue;
  public long buildingWeaponEnd;
}
