// Stands in for SPSpriteInfo of Simple Sprite Packer: only named as a field type in SPAction.
using System;

namespace SimpleSpritePacker
{
    [Serializable]
    public class SPSpriteInfo
    {
    }
}
