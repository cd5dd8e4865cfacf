/*
 * Defines the chat shapes: ChatMessageSocket carries a batch of messages, each with the sender's
 * details and a long time value, and ClaimMessageRequest names one message by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChatMessage
{
	public string body;
	public int league;
	public int level;
	public string nickName;
	public long playerId;
	public long time;
}

public class ChatMessageSocket: GeneralWebSocketMessage
{
	public List<ChatMessage> messages;
}

public class ClaimMessageRequest : GeneralWebSocketMessage
{
    public long messageId;
}
