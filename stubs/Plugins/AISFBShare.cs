// Stand-in for the AIS Facebook sharing plug-in (AISFBShare): prints login, post and logout.
using UnityEngine;

public class AISFBShare : MonoBehaviour
{
    static AISFBShare _instance;
    MonoBehaviour listener;

    public bool isLoggedIn;

    public static AISFBShare Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("AISFBShare");
                go.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AISFBShare>();
            }
            return _instance;
        }
    }

    public void Init(MonoBehaviour listener)
    {
        this.listener = listener;
        System.Console.WriteLine("[facebook] init");
        listener.SendMessage("OnInitComplete", SendMessageOptions.DontRequireReceiver);
    }

    public void Share(string text, string caption, Texture2D image)
    {
        if (!isLoggedIn)
        {
            // Counts as logged in at once, with no dialog or network call, unlike the real
            // plug-in, which logs the user in through Facebook.
            isLoggedIn = true;
            System.Console.WriteLine("[facebook] login");
            if (listener)
                listener.SendMessage("LoginCallback", SendMessageOptions.DontRequireReceiver);
        }
        System.Console.WriteLine("[facebook] post \"" + text + "\" caption \"" + caption + "\"" + (image ? " image " + image.width + "x" + image.height : ""));
    }

    public void CallFBLogout()
    {
        isLoggedIn = false;
        System.Console.WriteLine("[facebook] logout");
    }
}
