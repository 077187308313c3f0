namespace Definitions
{
	/// <summary>
	/// Game difficulty; only the type is used.
	/// </summary>
	public enum DifficultyLevel
	{
		Easy,
		Medium,
		Hard
	}
}
