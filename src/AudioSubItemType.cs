/*
 * Serializable enum with two sub-item kinds: Clip is 0, Item is 1.
 */
using System;

[Serializable]
public enum AudioSubItemType {Clip, Item}
