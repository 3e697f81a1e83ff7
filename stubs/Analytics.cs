// Plain stand-ins of the two analytics services, GoogleAnalyticsV4 and Umeng: each call writes one line to the console.
using System;

public class GoogleAnalyticsV4
{
	public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

	public void LogScreen(string title) { Console.WriteLine("Analytics screen: " + title); }

	public void LogEvent(string category, string action, string label, long value)
	{
		Console.WriteLine("Analytics event: " + category + "/" + action + "/" + label + " " + value);
	}
}

namespace Umeng
{
	public static class Analytics
	{
		public static void Event(string eventId, string label) { Console.WriteLine("Umeng event: " + eventId + " " + label); }
	}
}
