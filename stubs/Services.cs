// Stand-ins for the ad networks behind AdsManager and for the share sheet: they show nothing and
// print which ad or what share would show.
public class AdsManager {
	public static AdsManager Instance = new AdsManager ();

	public void ShowInterstitial () { System.Console.WriteLine ("ad: interstitial"); }
	public void ShowBannerAtBottom () { System.Console.WriteLine ("ad: banner at bottom"); }
	public void HideBanner () { System.Console.WriteLine ("ad: hide banner"); }
	public void ShowHeyzappadd () { System.Console.WriteLine ("ad: heyzap"); }
	public void ShowStartApp () { System.Console.WriteLine ("ad: startapp"); }
}

public static class SocialNetworks {
	public static void ShareURL (string title, string url) {
		System.Console.WriteLine ("share: " + title + " " + url);
	}
}
