// Stand-in for the ads SDKs (ZalrefenSdk and the only imported GoogleMobileAds.Api): no ad ever
// loads, so nothing is shown and the ad state never changes.
public enum InterstitalState { NotLoaded, Loaded, Closed }

public class ZalrefenSdk
{
    public static readonly ZalrefenSdk Instance = new ZalrefenSdk();
    public InterstitalState DoneWithAds => InterstitalState.NotLoaded;
    public void ShowSequence(int sequence) { }
    public void ShowBanner() { }
    public void HideBanner() { }
}

namespace GoogleMobileAds.Api { public static class NamespaceStandIn { } }
