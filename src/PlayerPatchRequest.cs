/// <summary>
/// Message carrying player fields: app and Android API versions, ban flag and reason, email,
/// locale, nickname, notification token, referrer code, mobile number and login token. It also
/// carries free-form extra-data and single-player-data strings.
/// </summary>
public class PlayerPatchRequest : GeneralWebSocketMessage {
  public int androidApiVersion;
  public int appVersion;
  public string banReason;
  public bool banned;
  public string email;
  public string extraData;
  public string locale;
  public string nickName;
  public string notificationToken;
  public string referrerAdvisingCode;
  public string singlePlayerData;
  public string gpLoginToken;
  public string mobileNumber;
}
