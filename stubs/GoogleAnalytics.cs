// Stand-in for the analytics service, which cannot be had here: it sends nothing and prints each
// screen it is asked to log.
using System;

public class GoogleAnalytics
{
    public static readonly GoogleAnalytics Instance = new GoogleAnalytics();

    public void LogScreen(string title) => Console.WriteLine("Analytics LogScreen: " + title);
}
