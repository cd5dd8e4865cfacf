/*
 * Plain data for one message: title and body, XP and gem rewards, type, links, a data string,
 * battle data as a Hashtable, and an active flag.
 */
using System.Collections;

public class message {
  public string title;
  public string body;
  public int messageId;
  public int xpReward;
  public int gemReward;
  public int type;
  public Hashtable battleData;
  public string url;
  public string imgurl;
  public string data;
  public bool active;
}
