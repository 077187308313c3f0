/// <summary>
/// How a message panel comes in; the panels show at once whatever the value.
/// </summary>
public enum ShowAnimationType
{
	none,
	fade,
	slide
}
