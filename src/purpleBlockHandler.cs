/*
 * Applies a magic buff to a sprite. putMagicBuff saves the SpriteRenderer's material and color,
 * tints the sprite, and adds an Animator that plays MagicController's "magic" state. BuffHit
 * restarts that Animator and plays the "magicBuff" particles; removeBuff plays them and restores
 * the saved material and color.
 */
using UnityEngine;

public class purpleBlockHandler : MonoBehaviour {

	public Material MagicMaterial;
	private Material originalMats;
	private Color originalColor;

	public RuntimeAnimatorController MagicController;

	
	public void putMagicBuff(){
		originalMats = gameObject.GetComponent<SpriteRenderer> ().material;
		originalColor = gameObject.GetComponent<SpriteRenderer> ().color;
		gameObject.GetComponent<SpriteRenderer> ().color = new Color32 (216, 46, 186, 119);

		// BuffHit relies on the Animator added here, and removeBuff restores the values saved
		// above, so putMagicBuff has to run first.
		gameObject.AddComponent <Animator>().runtimeAnimatorController = MagicController;
		gameObject.GetComponent <Animator>().Play ("magic");
	}

	public void BuffHit(){
		gameObject.GetComponent <Animator>().Rebind ();
		transform.Find ("magicBuff").GetComponent<ParticleSystem> ().Play ();

	}

	public void removeBuff(){
		transform.Find ("magicBuff").GetComponent<ParticleSystem> ().Play ();
		gameObject.GetComponent<SpriteRenderer> ().material = originalMats;
		gameObject.GetComponent<SpriteRenderer> ().color = originalColor;
	}
}
