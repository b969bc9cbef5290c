// Stand-in for the ConsoliAds ad SDK: it shows no ad, and writes one line for each call it gets.
using System;

public class ConsoliAds {

	public static readonly ConsoliAds Instance = new ConsoliAds ();
	public string rateUsURL;

	public void LogScreen(string screen){
		Console.WriteLine ("ads: LogScreen(" + screen + ")");
	}

	public string RateUsURL(){
		Console.WriteLine ("ads: RateUsURL()");
		return rateUsURL;
	}
}

public static class ConsoliGSSUtills {

	public static void showBanner(){
		Console.WriteLine ("ads: showBanner()");
	}

	public static void showAd(int scene){
		Console.WriteLine ("ads: showAd(" + scene + ")");
	}
}
