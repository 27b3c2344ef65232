/*
 * An asset whose only content is one serialized Sprite reference.
 */
using UnityEngine;

public class SpriteHolder : ScriptableObject
{
    public Sprite pSprite;
}
