// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not on this machine: an ad is always
// ready, and showing one prints that it was shown.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>
        /// This is always true here; Unity Ads reports whether an ad has loaded.
        /// </summary>
        public static bool IsReady() => true;
        public static void Show() => Console.WriteLine("ad shown");
    }
}
