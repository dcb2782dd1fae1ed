/*
 * Sharing through the phone: a screenshot of a camera, an e-mail opened through a mailto: link
 * that names its image as a PNG attachment, and a PNG saved to the phone's photo folder (DCIM under persistentDataPath).
 */
using System;
using System.IO;
using UnityEngine;

namespace PRIDALIN
{
    public static class AISIOSSocial
    {
        public static Texture2D TakeScreenShot(Camera cam)
        {
            return UI.TakeScreenShot(cam);
        }

        /// <summary>
        /// The image is written as a PNG in persistentDataPath and named in the mailto: link as its attachment.
        /// </summary>
        public static void SendEmail(string subject, string body, Texture2D image)
        {
            string file = Path.Combine(Application.persistentDataPath, "MailImage.png");
            File.WriteAllBytes(file, image.EncodeToPNG());
            Application.OpenURL("mailto:?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body) + "&attachment=" + Uri.EscapeDataString(file));
        }

        public static void SaveToPhotoAlbum(Texture2D image)
        {
            string folder = Path.Combine(Application.persistentDataPath, "DCIM");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "Photo_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".png"), image.EncodeToPNG());
        }
    }
}
