/*
 * Prepares the textures of a waxing effect: a readable copy of the hair texture to draw on, and a
 * clear mask of the same size that marks where the cream has gone.
 */
using UnityEngine;

namespace PRIDALIN
{
    public class WaxingLikePlugin : MonoBehaviour
    {
        public Texture2D MainHairLikeTexture;
        public Texture2D OtherMaskingTexture;

        public void AssignHairLikeTexture(Texture2D hairTexture)
        {
            int width = hairTexture.width, height = hairTexture.height;
            MainHairLikeTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);
            MainHairLikeTexture.SetPixels(hairTexture.GetPixels());
            MainHairLikeTexture.Apply();
            OtherMaskingTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);
            OtherMaskingTexture.SetPixels(new Color[width * height]);
            OtherMaskingTexture.Apply();
        }
    }
}
