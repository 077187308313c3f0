using System.Collections.Generic;

/// <summary>
/// The bikes by key; an index is the number after '_' in the key, as CarModelController.getCarIndex gives it.
/// </summary>
public class CarFactory
{
	private Dictionary<string, CarModelController> cars;

	public void Init()
	{
		cars = new Dictionary<string, CarModelController>();
	}

	public void addCarModelController(string key, CarModelController controller)
	{
		cars[key] = controller;
	}

	/// <summary>
	/// Null when no bike has this key.
	/// </summary>
	public CarModelController getCarModelControllerForKey(string key)
	{
		CarModelController controller;
		cars.TryGetValue(key, out controller);
		return controller;
	}

	/// <summary>
	/// Null when no bike has this index.
	/// </summary>
	public CarModelController getCarModelByIndex(int index)
	{
		foreach (CarModelController controller in cars.Values)
		{
			if (controller.getCarIndex() == index)
			{
				return controller;
			}
		}
		return null;
	}

	/// <summary>
	/// Marks the bike available and saves it; a key that is no bike's (e.g. a rider's) does nothing.
	/// </summary>
	public void AvailableThisCar(string key)
	{
		getCarModelControllerForKey(key)?.AvailableThisCar();
	}
}
