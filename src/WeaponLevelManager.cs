using UnityEngine;

/// <summary>
/// Gives a shot the physics of its weapon at the player's level, from PatchManager's weapon
/// physics data: mass, hit damage, blast radius and power, pull, fire and zap strength.
/// </summary>
public class WeaponLevelManager : MonoBehaviour {

	public WeaponManager.WeaponType weptype;
	public int level;

	public void UpdatePhysicalStatus(WeaponManager.WeaponType type, int newLevel){
		weptype = type;
		level = newLevel;
		// Two weapons shoot a part that has its own physics entry, as the lab's stats show.
		string name = WeaponManager.getWeaponNameByType (type);
		if (type == WeaponManager.WeaponType.graniteDynamite)
			name = "DYNAMITE_GRANITE_SLICE";
		if (type == WeaponManager.WeaponType.airStrike)
			name = "AIR_MISSILE";
		WeaponPhysicalSD sd;
		if (!PatchManager.Instance.weaponPhysicalSDs.TryGetValue (new Tuple<string, int> (name, level), out sd))
			return;

		// Weapons without a weight (laser, pyramid, zapper) keep the prefab's mass.
		if (sd.mass > 0) {
			GetComponent<Rigidbody2D> ().mass = sd.mass;
		}
		exploder ex = GetComponent<exploder> ();
		if (ex != null) {
			if (sd.mass > 0)
				ex.mass = sd.mass;
			ex.explosionRadius = sd.radius;
			ex.power = sd.force;
		}
		Damager damager = GetComponent<Damager> ();
		if (damager != null)
			damager.damage = sd.damage;
		spearHandler spear = GetComponent<spearHandler> ();
		if (spear != null) {
			spear.power = sd.power;
			spear.tresh = sd.threshold;
		}
		onCollisionSuicide fire = GetComponent<onCollisionSuicide> ();
		if (fire != null && fire.isFire) {
			fire.fireForce = (int)sd.dps;
			fire.fireTime = (int)sd.dpsTime;
		}
		LaserWeapon laser = GetComponent<LaserWeapon> ();
		if (laser != null) {
			laser.fireForce = (int)sd.dps;
			laser.fireTime = (int)sd.dpsTime;
		}
		PyramidHandler pyramid = GetComponent<PyramidHandler> ();
		if (pyramid != null) {
			pyramid.range = sd.radius;
			pyramid.fireForce = (int)sd.dps;
			pyramid.firetime = (int)sd.dpsTime;
		}
		ZapperBomb zapper = GetComponent<ZapperBomb> ();
		if (zapper != null) {
			zapper.radius = sd.radius;
			zapper.damege = (int)sd.dps;
		}
	}
}
