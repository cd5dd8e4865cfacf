/*
 * Plain data holder for one player's id, nickname, level, league, rating, wins and loot amounts.
 */
using UnityEngine;

public class TopsPlayer  {
    public int playerId;
    public string nickName;
    public int level;
    public int league;
    public int rating;
    public int wins;
    public long loot;
    public long oilLoot;
    public int avatarId;
    
    public TopsPlayer() {
        
    }
    
    
}
