/*
 * Holds one leaderboard row; rating, level and pos are strings.
 */
using UnityEngine;

public class LeaderBoardPlayer {

	public string name;
	public string rating;
	public string level;
	public string pos;
	public int id;
	public int avatarId;
	public LeaderBoardPlayer(){}
}
