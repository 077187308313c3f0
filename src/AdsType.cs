/// <summary>
/// Ad placements; the values are cast to int and passed to the ad SDK.
/// </summary>
public enum AdsType
{
    DEFAULT,
    PAUSE,
    J_MAIN,
    MUAD_LIVES
}
