/// <summary>
/// The goal of a daily mission or of a boat's unlock challenge. The counter behind each kind is
/// Challenges.GetProgress; None, the social kinds and PlayDaysInARow have no counter there.
/// </summary>
public enum ChallengeType
{
	None,
	Wins,
	TotalFlips,
	CoinsTotal,
	CoinsOnTrack,
	CoinsFromFlips,
	DoubleFlips,
	TripleFlips,
	Jumps,
	WaveJumps,
	RampJumps,
	OvertakeOpponents,
	BumpOpponents,
	CollectXLuckyFinds,
	Instagram,
	Facebook,
	Twitter,
	PlayDaysInARow,
	GetCrownsXTimes,
	ReachFinishXTimes,
	CrashOutXTimes
}
