/*
 * Enumerates play modes, where GamePad is zero and each later member counts up by one.
 */
using UnityEngine;

public enum GameMode
{
    GamePad = 0,
    TouchInput,
    GamePadVR,
    Cardbord
}
