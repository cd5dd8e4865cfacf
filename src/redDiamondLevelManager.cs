/*
 * Sets up the object's stats from level in Awake: health from the table, material index 4,
 * woodSelfManager weight 15, and a Rigidbody2D mass chosen by level. updateByLevel stores a new
 * level and reruns Awake, so the same setup can be applied again at runtime.
 */
using UnityEngine;

public class redDiamondLevelManager : MonoBehaviour
{


    public int level = 1;
    /// <summary>
    /// Indexed directly by level over indexes 0 to 7, so level 3 gives 186000 health.
    /// </summary>
    public int[] health = new int[8] { 180000, 180000, 186000, 192000, 204000, 216000, 228000, 240000 };

    // Use this for initialization
    void Awake()
    {
        wood_health_manager wh = GetComponent<wood_health_manager>();
        wh.health = health[level];
        wh.materialIndex = 4;
        Rigidbody2D ri = ((Rigidbody2D)transform.gameObject.GetComponent(typeof(Rigidbody2D)));
        woodSelfManager ws = ((woodSelfManager)transform.gameObject.GetComponent(typeof(woodSelfManager)));
        ws.weight = 15;

        // Only levels 1 to 7 set a mass, from 7.5 up to 10; level 0 keeps the existing mass.
        if (level == 1)
        {
            ri.mass = 7.5f;
        }
        if (level == 2)
        {
            ri.mass = 7.75f;
        }
        if (level == 3)
        {
            ri.mass = 8f;
        }
        if (level == 4)
        {
            ri.mass = 8.5f;
        }
        if (level == 5)
        {
            ri.mass = 9f;
        }
        if (level == 6)
        {
            ri.mass = 9.5f;
        }
        if (level == 7)
        {
            ri.mass = 10f;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void updateByLevel(int newLevel)
    {
        level = newLevel;
        Awake();
    }
}
