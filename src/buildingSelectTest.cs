/*
 * Toggles a selection highlight on a building. The first call adds a glowing, animated copy drawn
 * behind the building, with a particle effect, and the next call destroys both. isSelected,
 * copyBuilding and copyParticle hold the state between calls.
 */
using UnityEngine;


public class buildingSelectTest : MonoBehaviour {
	bool isSelected;
	GameObject copyBuilding = null;
	GameObject copyParticle = null;


	public void selectBuilding()
    {
		Material outline_effect;
		GameObject particles;
		RuntimeAnimatorController shadeController; 
		Vector3 buildingSize;
        
        

		if (!isSelected) {
			 outline_effect = Resources.Load<Material> ("Building_Selection/Materials/white_glow_shader");
			 particles = Resources.Load<GameObject> ("Building_Selection/Particles/bg_particles");
			 shadeController = Resources.Load<RuntimeAnimatorController> ("Building_Selection/Animation/Shade_Controller");
			copyBuilding = Instantiate (this.gameObject);
			copyParticle = Instantiate (particles);

			// The copy loses its tk2dUIItem, its collider and this script, so it cannot toggle
			// itself.
			Destroy (copyBuilding.GetComponent<tk2dUIItem> ());
			Destroy (copyBuilding.GetComponent<BoxCollider> ());
			Destroy (copyBuilding.GetComponent<buildingSelectTest> ());

			// Destroy is deferred to the end of the frame, so the copy's BoxCollider can still be
			// read here.
			buildingSize = copyBuilding.GetComponent<BoxCollider> ().size;

			// With size.y 4, the particles land at y + 2 - 0.8 = y + 1.2, and their emitter box is
			// 0.8 narrower than the building.
			copyParticle.transform.position = new Vector2 (copyBuilding.transform.position.x, copyBuilding.transform.position.y + buildingSize.y / 2 - 0.8f);
			ParticleSystem ps = copyParticle.GetComponent<ParticleSystem> ();
			var psShape = ps.shape;
			psShape.box = new Vector3 (buildingSize.x - 0.8f, psShape.box.y, psShape.box.z);
			copyBuilding.GetComponent<tk2dSprite> ().SortingOrder = -10;
			// Reading .material gives the copy its own material instance, so the shader swap
			// leaves the original building unchanged.
			outline_effect = copyBuilding.GetComponent<MeshRenderer> ().material;
			outline_effect.shader = Shader.Find ("GUI/Text Shader");
			copyParticle.SetActive (true);
			copyBuilding.GetComponent<MeshRenderer> ().material = outline_effect;
			copyBuilding.AddComponent<Animator> ().runtimeAnimatorController = shadeController;

			isSelected = true;

		} else {
			Destroy (copyBuilding);
			Destroy (copyParticle);
			copyBuilding = null;
			copyParticle = null;
			isSelected = false;
		}
		Debug.Log (isSelected);
    
    }
}
