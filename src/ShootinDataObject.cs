/*
 * Plain data holder of public fields: three floats, a weapon index, a string, shoot x, y and power
 * floats, and a level.
 */
using UnityEngine;

public class ShootinDataObject {

	public float time;
	public float time2;
	public float time3;
	public int weaponIndex;
	public string extDate;
	public float xShoot;
	public float yShoot;
	public float powShoot;
	public int level;
	
}
