/*
 * Declares screen and sound identifiers and a callback delegate that takes an int.
 */
using UnityEngine;

public enum ScreenId {
    NONE,
    SCREEN_LOBBY,
    SCREEN_LEVEL,
    SCREEN_RESULT
}

public enum SoundId {
    BUTTON,
    DIED,
    ERASER,
    THEME,
    WOOD_IMPACT
}

public delegate void CallBackInt(int id);
