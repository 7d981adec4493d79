using UnityEngine;

/// <summary>
/// The main menu screen ("MainScreen"), with the badges on its Shop and Store buttons.
/// </summary>
public class MainMenu : MenuScreen
{
	public GameObject shopExclamationMark;
	public GameObject storeExclamationMark;

	// Opened straight (the shop's play, the store's try) it closes the screens over it too, as
	// MenuScreen.Open does for a screen that closes the previous menu.
	public override void Open (bool useAnimation = true, bool setPreviousMenu = true)
	{
		if (closePreviousMenu)
			foreach (MenuScreen screen in screens)
				if (screen != this && screen.open)
					screen.Close ();
		base.Open (useAnimation, setPreviousMenu);
	}
}
