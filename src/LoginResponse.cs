/// <summary>
/// Login result flags (banned, registered, real player, update required) plus a token and a market
/// URI.
/// </summary>
public class LoginResponse {
  public bool banned;
  public string loginToken;
  public string marketUri;
  public bool realPlayer;
  public bool registered;
  public bool requireUpdate;
}
