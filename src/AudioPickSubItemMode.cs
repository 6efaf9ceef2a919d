/*
 * Declares named sub-item picking strategies; values count from zero in listed order.
 */
using UnityEngine;
using System;

public enum AudioPickSubItemMode {
    Disabled,
    Random,
    RandomNotSameTwice,
    Sequence,
    SequenceWithRandomStart,
    AllSimultaneously,
    TwoSimultaneously,
    StartLoopSequenceWithFirst,
    RandomNotSameTwiceOddsEvens,
}
