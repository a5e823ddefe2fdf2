/*
 * Classifies the device's network reachability into a short label, checks real connectivity with a
 * web request, and reports the label and the elapsed time through StatisticsController. It also
 * parses URL query strings into a dictionary. ReportNetState passes the probe coroutine to
 * UnityMainThreadDispatcher, and the probe's callback stores the result in the shared static
 * mState. Once mState is set, GetNetstate returns it; before that, it returns a fresh reachability
 * reading.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class NetworkUtils
{
	protected static string mState;
	public static void ReportNetState()
	{
		// This start time is kept in the closure, so the logged duration covers the whole probe
		// round trip.
		float startLoadTime = Time.realtimeSinceStartup;
		UnityMainThreadDispatcher.Instance().Enqueue(checkInternetConnection(delegate(bool connecting)
		{
			NetworkUtils.mState = NetState();
			// If the probe failed while reachability still reports a network, the label becomes
			// "neterror"; a "notReachable" reading is kept unchanged.
			if (!connecting && NetworkUtils.mState != "notReachable")
			{
				NetworkUtils.mState = "neterror";
			}
			StatisticsController.Instance.LogAdNetstate(NetworkUtils.mState, Time.realtimeSinceStartup - startLoadTime);
		}));
	}

	protected static string NetState()
	{
		// This label is returned for any reachability value not matched by the cases below.
		string result = "unknow";
		switch (Application.internetReachability)
		{
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			result = "wifi";
			break;
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			result = "cellular";
			break;
		case NetworkReachability.NotReachable:
			result = "notReachable";
			break;
		}
		return result;
	}

	public static string GetNetstate()
	{
		return (mState == null) ? NetState() : mState;
	}

	private static System.Collections.IEnumerator checkInternetConnection(Action<bool> action)
	{
		WWW www = new WWW("https://google.com");
		yield return www;
		// Any non-null error counts as no connection, and the callback runs once after the request
		// finishes.
		if (www.error != null)
		{
			action(false);
		}
		else
		{
			action(true);
		}
	}

	public static Dictionary<string,string> ParseQueryParameters(string url)
	{
		Uri uri = new Uri(url);
		if (uri.Query.Length == 0)
		{
			return new Dictionary<string, string>();
		}
		// Example "?a=1&a=2;b=x=y&c": the query splits on & and ;, then each piece splits on '='
		// with empty pieces dropped. "x=y" is rejoined, c maps to an empty value, and repeated
		// keys join with commas, giving a→"1,2", b→"x=y", c→"".
		return (from parameter in uri.Query.TrimStart('?').Split(new char[]
		{
			'&',
			';'
		}, StringSplitOptions.RemoveEmptyEntries)
		select parameter.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries)).GroupBy((string[] parts) => parts[0], delegate(string[] parts)
		{
			if (parts.Length > 2)
			{
				return string.Join("=", parts, 1, parts.Length - 1);
			}
			if (parts.Length > 1)
			{
				return parts[1];
			}
			return string.Empty;
		}).ToDictionary((IGrouping<string, string> grouping) => grouping.Key, (IGrouping<string, string> grouping) => string.Join(",", grouping.ToArray<string>()));
	}

	public NetworkUtils()
	{
	}
}
