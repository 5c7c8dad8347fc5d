/*
 * Plays click and hover clips through one audio source. The first instance to wake becomes the
 * static instance, and later ones leave it unchanged.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController instance;
    [SerializeField]
    private AudioClip clickSound;
    [SerializeField]
    private AudioClip hoverSound;
    [SerializeField]
    private AudioSource source;

    private void Awake()
    {
        if (instance == null) instance = this;
    }

    public void PlayHoverSound()
    {
        source.PlayOneShot(hoverSound);
    }

    public void PlayClickSound()
    {
        source.PlayOneShot(clickSound);
    }
}
