// Stand-in for the Zucks ad SDK (an ad service): nothing is fetched or shown; each call prints one line
// saying what would be shown, so a run shows the banners, interstitials and conversion reports.
using System;
using UnityEngine;

public static class ZucksAdNetworkPlugin
{
    public static void SetMediaId(string mediaId) { Console.WriteLine("[Zucks] media id " + mediaId); }
}

public static class ZucksMeasurePlugin
{
    public static void setConversionWithcode(string code, string key) { Console.WriteLine("[Zucks] conversion " + code + " " + key); }
}

/// <summary>A banner that, as its name says, shows itself when it starts.</summary>
public class ZucksAdStartShowRelativeBanner : MonoBehaviour
{
    public class Margin
    {
        public int bottom;
    }

    public Margin margin = new Margin();

    void Start() { ShowRelative(320, 50, "YOUR_ZUCKS_FOOTER_BANNER_FRAME_ID"); }

    public void Hide() { Console.WriteLine("[Zucks] banner hidden"); }

    public void ShowRelative(int width, int height, string frameId)
    {
        Console.WriteLine("[Zucks] banner shown " + width + "x" + height + " frame " + frameId + " bottom " + margin.bottom);
    }
}

/// <summary>An interstitial; InterstitialCallback answers 1 once after one was shown (as when the player closes it), else 0.</summary>
public class ZucksAdNetworkInterstitial : MonoBehaviour
{
    bool shown;

    public void ShowInterstitial(string name, string frameId)
    {
        Console.WriteLine("[Zucks] interstitial shown frame " + frameId);
        shown = true;
    }

    public int InterstitialCallback()
    {
        if (!shown) return 0;
        shown = false;
        return 1;
    }
}
