/*
 * The image ad of a promotion (AdsType 2), built like PRIDALINStartAlert: Show puts the image of
 * currentElement on PRIDALINImagePopup_ImageBG and takes the promotion input, or opens an HTML
 * promotion in the web view; Action opens the element's store link; Close and Action hide the
 * popup and hand the promotion input back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PRIDALIN
{
    public class PRIDALINImagePopUp : MonoBehaviour
    {
        public static PRIDALINImagePopUp Instance;
        public PRIDALINPromotionElement currentElement = new PRIDALINPromotionElement(new Dictionary<string, object>());
        Camera ThisCamera;
        Renderer ImageRenderer;

        void Start()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
            ThisCamera = transform.FindChild("Camera").camera;
            ImageRenderer = transform.FindChild("CommonParent/PRIDALINImagePopup_ImageBG").renderer;
            gameObject.SetActive(false);
        }

        public void Show()
        {
            if (!PRIDALINPromotionV2.Instance.IsPromotionalInputDisabled)
                return;
            if (currentElement.IsHTMLView)
            {
                PRIDALINPromotionV2.Instance.ShowInWebView_Pub(currentElement.Url + PRIDALINPromotionV2.Instance.WebViewLinkAppend);
                return;
            }
            ImageRenderer.material.mainTexture = currentElement.Image_Texture;
            PRIDALINPromotionV2.Instance.EnablePromotionalInteraction(ThisCamera);
            gameObject.SetActive(true);
        }

        public void Close()
        {
            PRIDALINPromotionV2.Instance.DisablePromotionInteraction();
            gameObject.SetActive(false);
        }

        public void Action()
        {
            Close();
            Application.OpenURL(PRIDALINPromotionV2.Instance.ProcessLink(currentElement.StoreURL));
        }
    }
}
