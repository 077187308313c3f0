/// <summary>
/// A bike's stats as the garage dials show them, each out of 100.
/// </summary>
public class CarSpecs
{
	public int power;

	public int durabulity;

	public int speed;

	public int nitro;

	public int handling;

	public int acceleration;
}
