using UnityEngine;

/// <summary>
/// The main menu screen ("MainScreen"), with the badges on its Shop and Store buttons.
/// </summary>
public class MainMenu : MenuScreen
{
	public GameObject shopExclamationMark;
	public GameObject storeExclamationMark;
}
