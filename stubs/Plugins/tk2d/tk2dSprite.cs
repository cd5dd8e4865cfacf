// Stands in for 2D Toolkit's tk2dSprite, tk2dSlicedSprite and tk2dTiledSprite (see tk2dBaseSprite).
using UnityEngine;

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions;
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    public Vector2 dimensions;
}
