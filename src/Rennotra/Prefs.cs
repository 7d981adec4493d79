/*
 * Wraps Unity PlayerPrefs with typed helpers. Bools are stored as ints through Math.IntToBool and
 * BoolToInt, doubles as round-trip "R" strings, and DateTime as its binary value written out as a
 * string. SaveGameSettings writes the static sound and music flags, Audio.enabled and
 * Vibration.isEnabled under fixed keys. LoadGameSettings reads them back, with an int default of 1
 * for each.
 */
using UnityEngine;
using System;
using Rennotra.Math;

namespace Rennotra
{
public static class Prefs
{
    public static float soundVolume = 1f;
    public static float musicVolume = 1f;
    
	public static bool soundEnabled = true;
	public static bool musicEnabled = true;
	
	public static DateTime TimeFromBinary(string key)
    {
		// A missing key falls back to the current time's binary string, so an unset key yields the
		// current time rather than throwing.
		return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(key, CurrentBinaryTimeString())));
    }
	
	public static string CurrentBinaryTimeString()
    {
		return DateTime.Now.ToBinary().ToString();
    }
	
	/// <summary>
	/// Takes the default as a raw int, which is why LoadGameSettings passes 1. The bool overload
	/// below converts its default through BoolToInt instead.
	/// </summary>
	public static bool GetBool(string key, int defaultValue = 1)
	{
		return Math.Math.IntToBool(PlayerPrefs.GetInt(key, defaultValue));
	}
	
	// Note: this is basically the same as GetFloat, but store as 64bit DOUBLE
	public static double GetDouble(string key, double defaultValue = 0.0)
	{
		// A missing key returns the default formatted with "R", which Double.Parse reads back. A
		// stored string that is not a number makes Parse throw.
		return Double.Parse(PlayerPrefs.GetString(key, defaultValue.ToString("R")));
	}

	public static bool GetBool(string key, bool defaultValue = true)
	{
		return Math.Math.IntToBool( PlayerPrefs.GetInt( key, Math.Math.BoolToInt(defaultValue) ) );
	}

	public static void SetDouble(string key, double d)
	{
		// The "R" format keeps enough digits for the string to parse back to the same double.
		PlayerPrefs.SetString(key, d.ToString("R"));
	}

	public static void SetBool(string key, bool b)
	{
		PlayerPrefs.SetInt(key, Math.Math.BoolToInt(b));
	}
	
	public static void SaveGameSettings()
	{
		Prefs.SetBool("SoundEnabled", soundEnabled);
		Prefs.SetBool("MusicEnabled", musicEnabled);
		Prefs.SetBool("AudioEnabled", Audio.enabled);
		Prefs.SetBool("VibrationEnabled", Vibration.isEnabled);
	}
	
	public static void LoadGameSettings()
	{
		soundEnabled = GetBool("SoundEnabled",1);
		musicEnabled = GetBool("MusicEnabled",1);
		Audio.enabled = GetBool("AudioEnabled",1);
		Vibration.isEnabled = GetBool("VibrationEnabled",1);
	}
}
}
