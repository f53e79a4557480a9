// Stand-in for the AdMob ad plugin: no ad is fetched or drawn; it only keeps whether the banner is shown.
public static class AdMobPlugin
{
	public static bool bannerShown;

	public static void ShowBannerView() { bannerShown = true; }
	public static void HideBannerView() { bannerShown = false; }
}
