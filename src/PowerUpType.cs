/// <summary>
/// Kinds of power-up a rider can pick up.
/// </summary>
public enum PowerUpType
{
    boost,
    life,
    shield,
    surprise,
    coins
}
