/*
 * Loads a sprite from Resources at Image/<type name>/<spriteName>; for example Block and a give
 * Image/Block/a, and a missing asset returns null.
 */
using UnityEngine;

public class SpriteManager
{
    public enum SPRITE_TYPE
    {
        Block,
        Item,
        Monster,
        Object,
        Constellation,
        Flag,
        Guide,
    }

    public static Sprite GetSprite(SPRITE_TYPE type, string spriteName)
    {
        string spritePath = string.Format("Image/{0}/{1}", type, spriteName);

        return Resources.Load<Sprite>(spritePath);
    }
}
