/// <summary>
/// Race announcements, played by SoundManager.playSound from the clip of the same name.
/// </summary>
public enum AudioClipName
{
	LevelReset,
	KillingSpree,
	Dominating,
	Unstoppable,
	WickedSick,
	HolyShit,
	DoubleKill,
	TripleKill,
	UltraKill,
	Rampage,
	PlayerDead,
	PlayerRespawned,
	AIDead,
	PlayerCaughtFlag,
	AICaughtFlag,
	PlayerScored,
	AIScored,
	EnemyWon,
	PlayerWon
}
