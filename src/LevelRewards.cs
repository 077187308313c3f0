/// <summary>
/// What winning a level grants, as read from its bundled data.
/// </summary>
public class LevelRewards
{
	public string levelToUnlock;

	public int lives;

	public int nitro;

	public string vehicle;

	public int money;
}
