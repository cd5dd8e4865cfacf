// Stands in for 2D Toolkit's sprites (tk2dBaseSprite and its kinds tk2dSprite, tk2dSlicedSprite,
// tk2dTiledSprite): components holding what scripts set and read. Nothing is drawn. Sprite
// collections are not here: names get ids in the order they are first asked for.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    static readonly List<string> spriteNames = new List<string>();

    public int spriteId;
    public Color color = new Color(1f, 1f, 1f, 1f);
    public Vector3 scale = new Vector3(1f, 1f, 1f);
    public int SortingOrder;
    public bool FlipY;

    public int GetSpriteIdByName(string name)
    {
        lock (spriteNames)
        {
            int id = spriteNames.IndexOf(name);
            if (id < 0)
            {
                id = spriteNames.Count;
                spriteNames.Add(name);
            }
            return id;
        }
    }

    public void SetSprite(int newSpriteId)
    {
        spriteId = newSpriteId;
    }

    public void SetSprite(string spriteName)
    {
        spriteId = GetSpriteIdByName(spriteName);
    }
}
