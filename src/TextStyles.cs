/// <summary>
/// Text styles, an index into GameUIStyleManager.styles.
/// </summary>
public enum TextStyles
{
	Title,
	Heading,
	Body,
	Button
}
