using UnityEngine;

/// <summary>
/// towerData is the serialized castle layout. weight travels alongside it, as it does in
/// DefenderNewTowerData.
/// </summary>
public class UpdateCastleInfoRequest : GeneralWebSocketMessage
{
    public byte[] towerData;
    public int weight;
}
