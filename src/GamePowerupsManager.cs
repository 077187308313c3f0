using UnityEngine;

/// <summary>
/// Receives used power-ups and hands their effect to the player.
/// </summary>
public class GamePowerupsManager : MonoBehaviour
{
    public static GamePowerupsManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Called from every power-up's OnDestroy; only one picked up by the player has an effect.
    /// </summary>
    public void powerUpHasBeenUsed(GenericPowerup powerup)
    {
        if (powerup.isUsed)
        {
            TelterelGameManager.instance.player.GetComponent<TelterelPlayerScript>().activateEffect(powerup);
        }
    }
}
