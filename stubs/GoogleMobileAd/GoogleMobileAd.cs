// Stand-in for the GoogleMobileAd (AdMob) plug-in: interstitial load and show, events dispatched by name on later frames, no ad shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void EventHandlerFunction();

public interface GoogleMobileAdInterface
{
    void addEventListener(string eventName, EventHandlerFunction handler);
}

public static class GoogleMobileAd
{
    class Dispatcher : GoogleMobileAdInterface
    {
        readonly Dictionary<string, List<EventHandlerFunction>> listeners = new Dictionary<string, List<EventHandlerFunction>>();
        public void addEventListener(string eventName, EventHandlerFunction handler)
        {
            if (!listeners.TryGetValue(eventName, out var list)) listeners[eventName] = list = new List<EventHandlerFunction>();
            list.Add(handler);
        }
        public void Dispatch(string eventName)
        {
            if (listeners.TryGetValue(eventName, out var list))
                foreach (var handler in list.ToArray()) handler();
        }
    }

    static Dispatcher dispatcher;
    static bool loaded;

    public static bool IsInited => dispatcher != null;
    public static GoogleMobileAdInterface controller => dispatcher;

    public static void Init() { dispatcher ??= new Dispatcher(); }

    // The setting GAME_ADMOB ("ok" by default, or "fail") decides whether an interstitial loads.
    public static void LoadInterstitialAd()
    {
        bool ok = Host.Setting("GAME_ADMOB", "ok") != "fail";
        Later(() => { loaded = ok; Dispatch(ok ? "on_interstitial_ad_loaded" : "on_interstitial_ad_failed_loading"); });
    }

    // A loaded interstitial opens on the next frame and is closed the frame after; it has to be loaded again.
    public static void ShowInterstitialAd()
    {
        if (!loaded) { Debug.Log("AdMob interstitial not loaded"); return; }
        loaded = false;
        Debug.Log("AdMob interstitial shown");
        Later(() => { Dispatch("on_interstitial_ad_opened"); Later(() => Dispatch("on_interstitial_ad_closed")); });
    }

    static void Dispatch(string eventName) => dispatcher?.Dispatch(eventName);

    static void Later(Action action) => Host.NextFrame(action);

    internal static void HostReset() { dispatcher = null; loaded = false; }
}
