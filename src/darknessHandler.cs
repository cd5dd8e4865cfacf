/*
 * Tints a black tk2dSprite to alpha 152 of 255 while GameManager.dark is set and to fully
 * transparent otherwise, rechecked on every physics step.
 */
using UnityEngine;

public class darknessHandler : MonoBehaviour
{
    private GameManager gm;

    // Use this for initialization
    private void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    private void FixedUpdate()
    {
        if (gm.dark)
        {
            GetComponent<tk2dSprite>().color = new Color32(0, 0, 0, 152);
        }
        else
        {
            GetComponent<tk2dSprite>().color = new Color32(0, 0, 0, 0);
        }
    }
}
