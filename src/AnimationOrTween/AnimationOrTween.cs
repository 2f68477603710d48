/*
 * Defines the options for playing an animation or tween: its direction and when to enable or
 * disable it. Direction and DisableCondition both use -1 for reverse and 1 for forward.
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

    public enum DisableCondition
    {
        DisableAfterReverse = -1,

        DoNotDisable = 0,

        DisableAfterForward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,

        EnableThenPlay = 1,

        IgnoreDisabledState = 2,
    }
}
