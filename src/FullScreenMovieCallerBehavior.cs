/*
 * Plays the named movie full screen on black with full playback controls.
 */
using UnityEngine;

public class FullScreenMovieCallerBehavior : MonoBehaviour
{
    
    public void PlayFullScreenMovie(string movieName)
    {
        Handheld.PlayFullScreenMovie(movieName, Color.black, FullScreenMovieControlMode.Full);
    }
}
