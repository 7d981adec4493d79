using UnityEngine;

/// <summary>
/// Shared sprites, reached as The.resources: the icons GuiControl puts on the game-over social
/// and follow buttons.
/// </summary>
public class ResourceManager : MonoBehaviour
{
	[System.Serializable]
	public class Sprites
	{
		public Sprite rateIcon;
		public Sprite facebookButtonIcon, instagramButtonIcon, twitterButtonIcon;
		public Sprite facebookIcon, instagramIcon;
	}

	public Sprites sprites = new Sprites();

	void Awake ()
	{
		The.resources = this;
	}
}
