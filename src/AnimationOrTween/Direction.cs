/*
 * Signed playback direction: Reverse is -1, Forward 1, Toggle 0.
 */
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
