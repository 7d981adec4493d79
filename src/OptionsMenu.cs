/*
 * Settings screen that localizes its labels on Awake and hides the vibration button on iPad. On
 * Open, it syncs the sound and vibration toggles, the ad-removal controls and the sensitivity
 * slider to stored values. The toggle buttons flip the global flag, save settings and animate the
 * switch. Closing saves game data, and going back reopens the main screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Rennotra;

public class OptionsMenu : MenuScreen
{
	public Button soundButton;

	public Button vibrationButton;

	public Animator soundToggleAnimator;

	public Animator vibrationToggleAnimator;

	public Button removeAdsButton;

	public GameObject removeAdsActive;

	public GameObject removeAdsInactive;

	public Slider sensitivitySlider;

	public Text sensitivityText;

	public Text Header, sound, vibration;

	public override void Awake()
	{
		sensitivityText.text = Lang.Instance().getWord("SENSITIVITY");
		Header.text = Lang.Instance().getWord("SETTINGS");
		sound.text = Lang.Instance().getWord("SOUND");
		vibration.text = Lang.Instance().getWord("VIBRATION");
		base.Start();
		The.optionsMenu = this;
		if (Device.IsIpad())
		{
			vibrationButton.gameObject.SetActive(false);
		}
	}

	public override void Open(bool useAnimation = true, bool setPreviousMenu = true)
	{
		base.Open(useAnimation, setPreviousMenu);
		removeAdsButton.interactable = Var.adsEnabled;
		// Passing false plays the state directly, so the switch shows its current position without
		// a transition when the menu opens.
		ToggleAnimator(vibrationToggleAnimator, Vibration.isEnabled, false);
		ToggleAnimator(soundToggleAnimator, Audio.enabled, false);
		removeAdsInactive.SetActive(!Var.adsEnabled);
		// A stored sensitivity of exactly 0 shows 3300 on the slider instead.
		if (Var.controlSensitivity == 0f)
		{
			sensitivitySlider.value = 3300f;
		}
		else
		{
			sensitivitySlider.value = Var.controlSensitivity;
		}
	}

	public override void Close(bool useAnimation = true)
	{
		base.Close(useAnimation);
		Var.SaveData();
	}

	public void SetSensitivity(float sensitivity)
	{
		Var.controlSensitivity = sensitivity;
	}

	public void VibrateButton()
	{
		Vibration.isEnabled = !Vibration.isEnabled;
		Prefs.SaveGameSettings();
		The.guiControl.ClickFeedback();
		ToggleAnimator(vibrationToggleAnimator, Vibration.isEnabled, true);
	}

	public void SoundButton()
	{
		Audio.enabled = !Audio.enabled;
		Prefs.SaveGameSettings();
		The.guiControl.ClickFeedback();
		ToggleAnimator(soundToggleAnimator, Audio.enabled, true);
	}

	public override void Back()
	{
		base.Back();
		The.guiControl.mainScreen.Open();
	}

	/// <summary>
	/// With trigger set, the On or Off trigger lets the animator transition. Otherwise the state of
	/// that name is played at once.
	/// </summary>
	private void ToggleAnimator(Animator anim, bool isOn, bool trigger)
	{
		if (trigger)
		{
			if (isOn)
			{
				anim.SetTrigger("On");
			}
			else
			{
				anim.SetTrigger("Off");
			}
		}
		else if (isOn)
		{
			anim.Play("On");
		}
		else
		{
			anim.Play("Off");
		}
	}
}
