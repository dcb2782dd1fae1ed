// Stand-in for the Google Analytics plug-in (GoogleAnalytics, GALevel, GAEvent, GAUserTimer): prints each hit.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    static GoogleAnalytics _instance;

    public static GoogleAnalytics instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("GoogleAnalytics");
                go.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<GoogleAnalytics>();
            }
            return _instance;
        }
    }

    public void Add(object hit)
    {
        // Hits are only printed, through their ToString, and none is sent to Google Analytics as
        // the real plug-in does.
        System.Console.WriteLine("[analytics] " + hit);
    }
}

public class GALevel
{
    string name;

    public GALevel(string name)
    {
        this.name = name;
    }

    public override string ToString()
    {
        return "level " + name;
    }
}

public class GAEvent
{
    string category, action;

    public GAEvent(string category, string action)
    {
        this.category = category;
        this.action = action;
    }

    public override string ToString()
    {
        return "event " + category + " " + action;
    }
}

public class GAUserTimer
{
    string category, variable, label;
    float started, elapsed;

    public GAUserTimer(string category, string variable, string label)
    {
        this.category = category;
        this.variable = variable;
        this.label = label;
    }

    public void Start()
    {
        started = Time.realtimeSinceStartup;
    }

    public void Stop()
    {
        elapsed = Time.realtimeSinceStartup - started;
    }

    public override string ToString()
    {
        return "timer " + category + " " + variable + " " + label + " " + Mathf.RoundToInt(elapsed * 1000) + "ms";
    }
}
