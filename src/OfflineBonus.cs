/*
 * Tracks the daily play streak and pays coins earned while away. SetDaysInARow compares today's
 * day of year and year with the stored ones and updates the streak. It then checks the play-days
 * challenges and saves. Offline coins come from a timestamp saved to PlayerPrefs when the app
 * pauses. Closing the popup animates the coins into the total score over about a second, and
 * doubling adds the whole amount again before closing.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Math = Rennotra.Math.Math;

public class OfflineBonus : MonoBehaviour
{
	public Text pointsGained;

	[HideInInspector]
	public bool used;

	private float pointsToGain;

	public Text doublePointsText;

	public Transform coinPosition;

	public Button doublePointsButton;

	private void Awake()
	{
		The.offlineBonus = this;
	}

	public void SetDaysInARow()
	{
		int dayOfYear = DateTime.Now.DayOfYear;
		if (dayOfYear != Var.lastDay)
		{
			int year = DateTime.Now.Year;
			Debug.Log("current year: " + Var.currentYear);
			if (year == Var.currentYear)
			{
				// Example: with lastDay 40, today 41 extends the streak and today 43 resets it to
				// 1. An earlier day in the same year leaves it unchanged, and the same day never
				// reaches here.
				if (dayOfYear == Var.lastDay + 1)
				{
					AddDayInARow();
				}
				if (dayOfYear > Var.lastDay + 1)
				{
					ResetDaysInARow();
				}
			}
			else
			{
				// Across a year change, the streak continues only when the last day of the stored
				// year (365, or 366 in a leap year) is followed by day 1. Any other gap resets it.
				int lastDayOfStoredYear = 365;
				if (DateTime.IsLeapYear(Var.currentYear))
				{
					lastDayOfStoredYear = 366;
				}
				if (Var.lastDay == lastDayOfStoredYear && dayOfYear == 1)
				{
					AddDayInARow();
				}
				else
				{
					ResetDaysInARow();
				}
			}
			Var.currentYear = year;
			Var.lastDay = dayOfYear;
			The.challanges.CheckPlaysDaysCompleteChallenges();
			Debug.Log(string.Concat("Current: ", dayOfYear, "Days in a row: ", Var.daysInARow));
			Var.SaveData();
		}
	}

	private void ResetDaysInARow()
	{
		Var.daysInARow = 1;
	}

	private void AddDayInARow()
	{
		Var.daysInARow++;
	}

	private void AddOfflinePoints()
	{
		long lastSessionTime = long.Parse(PlayerPrefs.GetString("lastSessionTime", "-1"));
		if (lastSessionTime == -1)
		{
			return;
		}
		// FileTime counts 100-nanosecond ticks, so dividing by 10,000,000 gives whole seconds.
		// Hours are capped at 24, so three days away pays the same as 24 hours.
		float secondsAway = (DateTime.Now.ToFileTime() - lastSessionTime) / 10000000L;
		float hoursAway = Mathf.Min(24f, secondsAway / 3600f);
		pointsToGain = Mathf.RoundToInt(Var.GetOfflineCoinAmount() * hoursAway);
		if (pointsToGain >= 1f)
		{
			pointsGained.text = Math.GetNumberWithSuffix(pointsToGain, 1, false, Var.suffixSize);
			doublePointsText.text = Math.GetNumberWithSuffix(pointsToGain * 2f, 1, false, Var.suffixSize);
			MenuScreen.Open("OfflineCoins");
			The.guiControl.EnableInteractivity();
			PlayerPrefs.SetString("lastSessionTime", DateTime.Now.ToFileTime().ToString());
			PlayerPrefs.Save();
		}
		doublePointsButton.interactable = false;
	}

	public void ClosePopup()
	{
		if (!used)
		{
			The.guiControl.ClickFeedback();
			used = true;
			The.guiControl.Refresh();
			StartCoroutine(CloseSequence());
		}
	}

	private IEnumerator CloseSequence()
	{
		The.guiControl.StartCoroutine(The.guiControl.CoinFlyEffect(coinPosition.position, The.guiControl.primaryCurencyImage.transform, false, (int)Mathf.Min(30f, pointsToGain), CurrencyType.Primary));
		float t = 0f;
		double origScore = Var.totalScore;
		double goalPoints = Var.totalScore + (int)pointsToGain;
		yield return new WaitForSeconds(1f);
		while (t < 1f)
		{
			t += Time.unscaledDeltaTime / 0.925f;
			Var.totalScore = origScore + (int)Mathf.Lerp(0f, (float)(goalPoints - origScore), t);
			pointsGained.text = Math.GetNumberWithSuffix((int)Mathf.Lerp(pointsToGain, 0f, t), 1, false, Var.suffixSize);
			The.guiControl.Refresh();
			yield return null;
		}
		MenuScreen.Close("OfflineCoins");
	}

	public void DoublePointsButton()
	{
		Debug.Log("Double: Started");
		if (!used && Cheats.noAds)
		{
			AddDoublePoints();
		}
	}

	public void AddDoublePoints()
	{
		// used is cleared so that ClosePopup runs its sequence. Adding the integer part doubles
		// the rounded amount, for example 12 becomes 24.
		used = false;
		pointsToGain += (int)pointsToGain;
		ClosePopup();
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			PlayerPrefs.SetString("lastSessionTime", DateTime.Now.ToFileTime().ToString());
			Var.SaveData();
		}
	}
}
