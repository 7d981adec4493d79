/*
 * Keeps one cached entry per API key, or per API key and shared secret joined by a dot, so
 * repeated getInstance calls with the same credentials reuse the first entry created. createTenjin
 * makes a hidden GameObject named "Tenjin" that is not saved and survives scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Tenjin
{
    public delegate void DeferredDeeplinkDelegate(Dictionary<string, string> deferredLinkData);

    static Dictionary<string, BaseTenjin> _instances = new Dictionary<string, BaseTenjin>();

    public static BaseTenjin getInstance(string apiKey)
    {
        if(!_instances.ContainsKey(apiKey))
        {
            _instances.Add(apiKey, createTenjin(apiKey, null));
        }
        return _instances[apiKey];
    }

    public static BaseTenjin getInstance(string apiKey, string sharedSecret)
    {
        string key = apiKey + "." + sharedSecret;
        if (!_instances.ContainsKey(key))
        {
            _instances.Add(key, createTenjin(apiKey, sharedSecret));
        }
        return _instances[key];
    }

    static BaseTenjin createTenjin(string apiKey, string sharedSecret)
    {
        var instance = new GameObject("Tenjin");
        instance.hideFlags = HideFlags.HideAndDontSave;
        Object.DontDestroyOnLoad(instance);
        return null;
    }
}
