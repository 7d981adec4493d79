/*
 * Static registry of the game's main controllers and menus, read across the code as
 * The.guiControl, The.purchaser and so on; each field is null until some code assigns it.
 */
using UnityEngine;

public class The : MonoBehaviour {
	public static Background     background;
	public static GenerateTrack  generateTrack;
	public static GuiControl     guiControl;
	public static PlayerControl  playerControl;
	public static GameLogic      gameLogic;
	public static GameCamera     gameCamera;
	public static Tutorial       tutorial;
	public static Sound          sound;
	public static OfflineBonus   offlineBonus;
	public static Challenges     challanges;
	public static RacingControl  racingControl;
	public static FinishLine     finishline;
	public static BotBoat        boss;
	public static Purchaser      purchaser;
	public static OptionsMenu    optionsMenu;
	public static MissionScreen  missionScreen;
	public static LuckyFindScreen luckyFindScreen;
	public static ShopMenu       shopMenu;
	public static ResourceManager resources;
}
