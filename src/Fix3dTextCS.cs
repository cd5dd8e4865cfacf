using UnityEngine;

using ArabicSupport;

public class Fix3dTextCS : MonoBehaviour {
    public string text;
    public bool tashkeel = true;
    public bool hinduNumbers = true;
    // Use this for initialization
    void Start() {
        // Reshapes whatever text the mesh already holds, once at start; later changes to the mesh
        // text stay unshaped.
        GetComponent<tk2dTextMesh>().text = ArabicFixer.Fix1(GetComponent<tk2dTextMesh>().text, tashkeel, hinduNumbers);
    }

    // Update is called once per frame
    void Update() {
    }
}
