// Stand-in for the TwitterAPI plug-in (a posting and sign-in service): always signed in; a post prints its
// text and the image's byte count, then reports success.
using System;
using UnityEngine;

public class TwitterAPI : MonoBehaviour
{
    static TwitterAPI _instance;

    public static TwitterAPI Instance
    {
        get
        {
            if (_instance == null) _instance = new GameObject("TwitterAPI").AddComponent<TwitterAPI>();
            return _instance;
        }
    }

    public bool CheckTokenStatus() { return true; }

    public void PostTwitter(string text, Action<bool> callback, byte[] image)
    {
        Console.WriteLine("[Twitter] post \"" + text + "\" image " + (image == null ? 0 : image.Length) + " bytes");
        callback(true);
    }
}
