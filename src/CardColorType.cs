/// <summary>
/// The colour of a store card; StoreScreen.cardBackgrounds gives each its background and border.
/// </summary>
public enum CardColorType
{
	Blue,
	Purple,
	Gold
}
