/// <summary>
/// Which mesh a skin draws: the full one, or the cheap one for boats far ahead of the camera.
/// </summary>
public enum DetailMode {
	High,
	Low
}
