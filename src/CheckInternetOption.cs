/*
 * Sorts the device's network reachability into NetworkState values and answers whether the network
 * counts as closed. A lazily created shared instance caches the last state in netState, and
 * NetWorkISClose refreshes that state on every call before testing it.
 */
using UnityEngine;
public class CheckInternetOption {

		private string checkUrl;
		private static CheckInternetOption Instance;
		public enum NetworkState:int
		{
			NOTREACHABLE = 1,
			CELLULAR = 2,
			WIFI = 3,
			CELLULAR_RESTRICTED=4,
			WIFI_RESTRICTED=5,
			NETWORK_RESTRICTED = 6,
			/// <summary>
			/// Having no explicit value, it follows NETWORK_RESTRICTED and equals 7.
			/// </summary>
			UNKOWN 
		}
		public NetworkState netState;
	
		public static CheckInternetOption GetInstance()
		{
			if (Instance == null)
				Instance = new CheckInternetOption();
			return Instance;
		} 
		public bool NetWorkISClose()
		{
		DebugUtils.DebugLog ("check internet option NetWorkISClose");
		NetState =GetInteNetState ();
		DebugUtils.DebugLog ("check internet option NetWorkISClose NetState=="+netState);
		// NOTREACHABLE and all three restricted states count as closed; CELLULAR, WIFI and UNKOWN
		// count as open.
		if (NetState == NetworkState.NOTREACHABLE||
			NetState == NetworkState.CELLULAR_RESTRICTED ||
			NetState == NetworkState.WIFI_RESTRICTED ||
			NetState == NetworkState.NETWORK_RESTRICTED) {
			DebugUtils.DebugLog ("check internet option NetWorkISClose yes");
			return true;
		} else {
			DebugUtils.DebugLog ("check internet option NetWorkISClose no");
			return false;
		}
		}
		public NetworkState NetState {
			get {
				return netState;
			}
			set {
				netState = value;
			}
		}
		public NetworkState GetInteNetState()
		{
		DebugUtils.DebugLog ("check internet option GetInteNetState");
		// Each reachable kind is turned into its restricted state when the matching check reports
		// a restriction.
		switch (Application.internetReachability) {
		case NetworkReachability.NotReachable:
			if (isIosNetworkRestricted ()) {
				return NetworkState.NETWORK_RESTRICTED;
			} else {
				return NetworkState.NOTREACHABLE;
			}
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			if (isCellularRestricted ()) {
				return NetworkState.CELLULAR_RESTRICTED;
			} else {
				return NetworkState.CELLULAR;
			}
		case NetworkReachability.ReachableViaLocalAreaNetwork:	
			if (isWifiRestricted ()) {
				 return NetworkState.WIFI_RESTRICTED;
			} else {
				return NetworkState.WIFI;
			}	
		default:
			return NetworkState.UNKOWN;
		}
	}
	private bool isIosNetworkRestricted() {
		// As written this returns false, so NotReachable always maps to NOTREACHABLE.
		return false;
	} 
	private bool isCellularRestricted() {
		// Restricted is the negation of the AndroidNetCheck result, so a true result means
		// unrestricted.
		return !AndroidNetCheck.GetInstance().SelfPermissionGrandAccessNetworkState();
	} 
	private bool isWifiRestricted() {
		return !AndroidNetCheck.GetInstance().SelfPermissionGrandAccessWifiState();
		 
	} 

}
