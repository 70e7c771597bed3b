/*
 * Uses the same signs as Direction: -1 disables after reverse, 1 after forward.
 */
using UnityEngine;

namespace AnimationOrTween
{
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
