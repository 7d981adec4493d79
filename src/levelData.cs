using UnityEngine;

/// <summary>
/// One level's theme: sky, water and particle colours, the pieces and length of its track, its
/// start dock, environment and clouds, the rival boats, and the look of its obstacles.
/// </summary>
public class levelData : ScriptableObject {
	[Header("Colours")]
	public Color GradientBotColor;
	public Color GradientTopColor;
	public Color waterColor;
	public Color foamColor;
	public Color shoreFoamColor;
	public Color ParticleColor1;
	public Color ParticleColor2;

	[Header("Track")]
	public TrackScript[] levelTrackPieces;
	public int length;
	public WaterDock dock;
	public TrackScript environment;
	public Cloud[] clouds;
	public Material waterMaterial;

	[Header("Racers")]
	public ShipSkin bossRacer;
	public ShipSkin[] regularRacers;

	[Header("Obstacles")]
	public Material obstacleMaterial;
	public Mesh barrel;
	public Mesh bigBouy;
	public Mesh pole;
	public Mesh net;
	public Mesh smallTriangleBouy;
	public Mesh smallRoundBouy;
}
