/*
 * Draws one on-screen button that sends a connect message to every script on this GameObject, and
 * logs when connect or disconnect callbacks arrive.
 */
using System;
using UnityEngine;

[Serializable]
public class JSUseExample : MonoBehaviour
{
    public JSUseExample()
    {
    }

    public virtual void Start()
    {

    }

    public virtual void OnGUI()
    {
        if (GUI.Button(new Rect(10, 70, 200, 70), "Click"))
        {
            // SendMessage calls the named method on each MonoBehaviour attached to this same
            // GameObject.
            gameObject.SendMessage("ConnectToPlaySertivce");
        }
    }

    public virtual void PlayerConnectd()
    {
        Debug.Log("Player Connected Event received");
    }

    public virtual void PlayerDisconected()
    {
        Debug.Log("Player Disconected Event received");
    }

    public virtual void Main()
    {
    }
}
