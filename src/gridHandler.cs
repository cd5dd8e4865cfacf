/*
 * Sizes the grid sprite and its level child from the castle height of the given town hall level.
 */
using UnityEngine;

public class gridHandler : MonoBehaviour {


	

	public void SetLevel (int thLevel){
		tk2dTiledSprite grid = GetComponent<tk2dTiledSprite> ();
		tk2dTiledSprite level = transform.Find ("level").GetComponent<tk2dTiledSprite> ();
		// Heights 1 to 5 each set fixed sizes, with the same widths for all five; any other height
		// leaves both sprites as they were. The level is used directly as an index into
		// townHallSDs.
		int heigh = PatchManager.Instance.townHallSDs[thLevel].castleHeight;
		if (heigh == 1) {
			level.dimensions = new Vector2 (52.44905f, 53.01277f);
			grid.dimensions = new Vector2 (5714.558f, 943.5217f);
		}
		else if (heigh == 2) {
			level.dimensions = new Vector2 (52.44905f, 102.9617f);
			grid.dimensions = new Vector2 (5714.558f, 1841.318f);

		}
		else if (heigh == 3) {
			level.dimensions = new Vector2 (52.44905f, 153.5f);
			grid.dimensions = new Vector2 (5714.558f, 2752.047f);
		}
		else if (heigh == 4) {
			level.dimensions = new Vector2 (52.44905f, 202.2453f);
			grid.dimensions = new Vector2 (5714.558f, 3644.316f);
		}
		else if (heigh == 5) {
			level.dimensions = new Vector2 (52.44905f, 250.9117f);
			grid.dimensions = new Vector2 (5714.558f, 4555.045f);
		}
	}

}
