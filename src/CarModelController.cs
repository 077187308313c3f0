/*
 * A plain wrapper over a CarModel. It reads ownership flags, rider, price, unlock XP and stats
 * from the myHash table, and passes purchase and availability changes to the game state
 * controller.
 */
using System.Collections.Generic;
public class CarModelController  {



    public CarSpecs carSpecs;
    public CarModel carModel { get; set;}
	public bool getIfBought() {
		return carModel.isCarBought;
	}

	public bool getIfAvailable() {
		return carModel.isCarAvailable;
	}

	public int getCarIndex()
	{
		string key = carModel.carKey;
		// A key of "car_3" parses to 3. With no underscore, IndexOf returns -1, so the whole key
		// is parsed.
		int underscoreIndex = key.IndexOf('_');
		return int.Parse(key.Substring(underscoreIndex+1));
	}

    public string getRiderKey()
    {
        // Returns null when the car has no "rider" entry.
        if (carModel.myHash.ContainsKey("rider"))
        {
            return (string)carModel.myHash["rider"];
        }
        else
        {
            return null;
        }
    }

    public void buyThisCar()
    {
        // This guard means repeated calls report the purchase to the game state controller only
        // once.
        if(!carModel.isCarBought)
        {
		carModel.isCarBought = true;
		GlobalGameManager.Instance.gameStateController.buyThisCar(carModel.carKey);
        }
    }

    public void AvailableThisCar()
    {
        // Same guard as buyThisCar: availability is reported only on the first call.
        if (!carModel.isCarAvailable)
        {
            carModel.isCarAvailable = true;
            GlobalGameManager.Instance.gameStateController.AvailableThisCar(carModel.carKey);
        }
    }

    public List<SkinsModel> getAllSkins()
    {
        return carModel.AllSkins;
    }

	public int getPriceInGold()
	{
		return (int)carModel.myHash["price"];
	}

	public int getPrice()
	{
		return (int)carModel.myHash["price"];
	}

    public int getXpLevel()
    {
        // Cars without an "UnlockXp" entry default to 1000.
        if (carModel.myHash.ContainsKey("UnlockXp"))
            return (int)carModel.myHash["UnlockXp"];
        else
            return 1000;
    }


	public CarSpecs getCarSpecsStruct()
	{
		// Builds a new struct on every call and also stores it in carSpecs. Each stat is read
		// directly, with no default like the one getXpLevel uses.
		carSpecs = new CarSpecs();
		carSpecs.durabulity =(int)carModel.myHash["durability"];
		carSpecs.speed = (int)carModel.myHash["speed"];
		carSpecs.handling = (int)carModel.myHash["handling"];
		carSpecs.power = (int)carModel.myHash["power"];
		carSpecs.acceleration = (int)carModel.myHash["acceleration"];
        carSpecs.nitro = (int)carModel.myHash["nitro"];
        return carSpecs;
	}
}
