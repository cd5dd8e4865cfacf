/// <summary>
/// Static quest data ("questPatch").
/// </summary>
public class StaticDataQuestResponse {
  public System.Collections.Generic.List<QuestStaticData> quests;
}

/// <summary>
/// One quest: code names the trainer step that leads to it, description is the key of its text
/// in QuestHandler.
/// </summary>
public class QuestStaticData {
  public int id;
  public string code;
  public string description;
}
