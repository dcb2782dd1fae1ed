/*
 * Serializable class holding one array of textures.
 */
using UnityEngine;

[System.Serializable]
public class TextureArray
{
    public Texture2D[] texArr;
}
