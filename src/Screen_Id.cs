/// <summary>
/// Ad placement indices, passed to the ad SDK as ints.
/// </summary>
public static class Screen_Id
{
    public const int GAME_OVER = 0;
}
