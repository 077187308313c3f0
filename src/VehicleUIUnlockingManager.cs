using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// After an XP level-up, makes available the first bike whose unlock level is now reached.
/// </summary>
public class VehicleUIUnlockingManager : MonoBehaviour
{
    public static VehicleUIUnlockingManager instance;

    // The bike's name on the vehicle popup.
    public Text vehicleNameText;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns false when no bike that is neither bought nor available has its level reached.
    /// </summary>
    public bool UnlockThisVehicle()
    {
        int currentXpLevel = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentXPLevel();
        for (int i = 0; ; i++)
        {
            CarModelController car = Singleton<GlobalGameManager>.Instance.carFactory.getCarModelByIndex(i);
            if (car == null)
            {
                return false;
            }
            if (!car.getIfBought() && !car.getIfAvailable() && car.getXpLevel() <= currentXpLevel)
            {
                car.AvailableThisCar();
                vehicleNameText.text = car.carModel.carName;
                return true;
            }
        }
    }
}
