/*
 * A message overlay made on first use: ShowProcessingHud shows a text in the middle of the screen
 * until an end message replaces it; the end message stays for hideDelay seconds, then the overlay
 * hides itself.
 */
using UnityEngine;

namespace PRIDALIN
{
    public class PRIDALINHud : MonoBehaviour
    {
        static PRIDALINHud instance;
        const float hideDelay = 1.5f;
        GUIText label;

        public static PRIDALINHud Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("PRIDALINHud");
                    DontDestroyOnLoad(go);
                    go.transform.position = new Vector3(0.5f, 0.5f, 0);
                    instance = go.AddComponent<PRIDALINHud>();
                    instance.label = go.AddComponent<GUIText>();
                    instance.label.enabled = false;
                }
                return instance;
            }
        }

        public void ShowProcessingHud(string message)
        {
            CancelInvoke("Hide");
            label.text = message;
            label.enabled = true;
        }

        public void HideProcessingWithSuccess(string message)
        {
            ShowProcessingHud(message);
            Invoke("Hide", hideDelay);
        }

        public void HideProcessingWithError(string message)
        {
            HideProcessingWithSuccess(message);
        }

        void Hide()
        {
            label.enabled = false;
        }
    }
}
