/*
 * Declares an empty class with only a parameterless constructor.
 */
using UnityEngine;

public class PN_UI_LevelUpWindow
{
    public PN_UI_LevelUpWindow() { }
}
