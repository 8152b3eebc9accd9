// Stand-in for the Zalrefen ad SDK: no ads are shown and nothing is sent; each call prints one line
// (`ad <call>`), and the store addresses are placeholders of the stand-in's own.
using System;

public class ZalrefenSdk {
    public static readonly ZalrefenSdk Instance = new ZalrefenSdk();

    public void ShowBanner() => Console.WriteLine("ad ShowBanner");
    public void HideBanner() => Console.WriteLine("ad HideBanner");
    public void ShowSequence(int sequence) => Console.WriteLine("ad ShowSequence " + sequence);

    public string MoreFunURL() {
        Console.WriteLine("ad MoreFunURL");
        return "https://store.invalid/more-games";
    }

    public string RateUsURL() {
        Console.WriteLine("ad RateUsURL");
        return "https://store.invalid/rate-us";
    }
}

// The Unity Ads namespace that MainMenuGm names in a using; nothing in it is called.
namespace UnityEngine.Advertisements { }
