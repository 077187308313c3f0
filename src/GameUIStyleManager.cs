/*
 * Holds an inspector-filled array of text styles, looked up by the integer value of a TextStyles
 * enum.
 */
using UnityEngine;
using System;

[Serializable]
public class Style
{
    public Font font;

    public int fontSize;

    public Color fontColor;

    public bool ifShadow;

    public Color shadowColor;

    public bool ifOutline;

    public Color outlineColor;

}

public class GameUIStyleManager : Singleton<GameUIStyleManager>
{
    public Style[] styles;


    public Style GetStyle(TextStyles styleEnum)
    {
        // A value past the end of styles logs a message and returns null. With 3 styles, for
        // example, enum value 3 returns null.
        if ((int)styleEnum < styles.Length)
        {
            return styles[(int)styleEnum];
        }
        Debug.Log("1988 : Style With Enum " + styleEnum + "Not Found , Array out of bounds");
        return null;
    }

    protected override void OnEnableCallback()
    {

    }

    protected override void OnApplicationQuitCallback()
    {

    }
}
