// Stand-in for the ad and store service: each call prints one line "ad: NAME" and does nothing else.
using System;

public class Ads_Manager {

	static void Show(string name) {
		Console.WriteLine("ad: " + name);
	}

	public static void CALL_ALL_ADS() { Show("CALL_ALL_ADS"); }
	public static void ShowInterstitial() { Show("ShowInterstitial"); }
	public static void LEADBOLT_ALERT_CALL() { Show("LEADBOLT_ALERT_CALL"); }
	public static void LEADBOLT_INT_CALL() { Show("LEADBOLT_INT_CALL"); }
	public static void MORE_APPs() { Show("MORE_APPs"); }
	public static void RATE_APP() { Show("RATE_APP"); }
}
