/*
 * Static lookups that turn material names into MaterialType values and material indices into
 * sprite ids.
 */
using UnityEngine;

// just static tool to find material infos
public class MaterialManager : MonoBehaviour {

	public enum MaterialType{
		wood,
		stone,
		metal,
		blueDiamond,
		redDiamond,
		none
	}

	/// <summary>
	/// Exact, case-sensitive match; STEEL gives metal, DIAMOND gives blueDiamond, anything else
	/// gives none.
	/// </summary>
	public static MaterialType getMaterialTypeByName(string name){
		switch (name) {

			case "WOOD":
				return MaterialType.wood;

			case "STONE":
				return MaterialType.stone;

			case "STEEL":
				return MaterialType.metal;

			case "DIAMOND":
				return MaterialType.blueDiamond;
			
			case "RED_DIAMOND":
				return MaterialType.redDiamond;


			default:
				return MaterialType.none;
		}

	}


	/// <summary>
	/// Indices 0 to 4 follow the enum order; any other index, including none's 5, gets wood's id.
	/// </summary>
	public static int getMaterialSpriteId(int index){

		switch (index) {

		case 0:
			return 29;
			
		case 1:
			return 30;
			
		case 2:
			return 31;

		case 3:
			return 32;

		case 4:
			return 33;

		default:
			return 29;
		}
	}
}
