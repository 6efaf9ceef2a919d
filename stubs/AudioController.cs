// Stand-in for the audio toolkit's AudioController: only the members that src/ calls. Nothing is
// played; each call is printed as it happens.
using UnityEngine;

public class AudioController
{
    public static void Play(string audioID) => Debug.Log("AudioController.Play " + audioID);

    public static void Play(string audioID, float volume, float delay, float startTime) => Play(audioID);

    public static void PlayMusic(string audioID) => Debug.Log("AudioController.PlayMusic " + audioID);
}
