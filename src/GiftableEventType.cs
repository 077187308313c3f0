/// <summary>
/// Gift indices given on game events (GlobalGiftManager: 0 lives, 1 nitro, 2 coins).
/// </summary>
public static class GiftableEventType
{
    public const int LEVEL_START = 0;
}
