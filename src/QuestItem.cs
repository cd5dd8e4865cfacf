/// <summary>
/// The player's state of one quest; questStaticDataId is the QuestStaticData id.
/// </summary>
public class QuestItem {
  public int questStaticDataId;
  public bool done;
  public bool claimed;
}

public class QuestsListResponse : DefaultResponse {
  public System.Collections.Generic.List<QuestItem> quests;
}
