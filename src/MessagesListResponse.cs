/// <summary>
/// Response wrapping a list of Message objects.
/// </summary>
public class MessagesListResponse : DefaultResponse {
  public System.Collections.Generic.List<Message> messages;
}
