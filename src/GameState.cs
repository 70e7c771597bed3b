/*
 * Game lifecycle states numbered 0 to 3, StandBy first, End last.
 */
using UnityEngine;

public enum GameState
{
    StandBy,
    Start,
    Pause,
    End
}
