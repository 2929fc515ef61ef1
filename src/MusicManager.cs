/*
 * Holds the game's audio sources and plays them on request: tap, predator and purchase sounds,
 * plus a switch between bonus and default background music in which starting one track stops the
 * other.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public AudioSource tapSource;
    public AudioSource bonusMusic;
    public AudioSource defaultMusic;
    public AudioSource buy;
    public AudioSource predator;

    void Start()
    {

    }

    void Update()
    {

    }

    public void PlayTapMusic()
    {
        tapSource.Play();
    }

    public void PlayPredatorMusic()
    {
        predator.Play();
    }

    public void PlayBuyMusic()
    {
        buy.Play();
    }

    /// <summary>
    /// GameManager passes true when a bonus starts, and false at Start and when the bonus ends.
    /// </summary>
    public void SetUpMusic(bool bonus)
    {
        if (bonus)
        {
            bonusMusic.Play();
            defaultMusic.Stop();
        }
        else
        {
            bonusMusic.Stop();
            defaultMusic.Play();
        }
    }
}
