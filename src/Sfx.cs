/// <summary>
/// Menu sound effects, played by SoundManager.playSfx from the clip of the same name.
/// </summary>
public enum Sfx
{
	buttonClick,
	speedBrake
}
