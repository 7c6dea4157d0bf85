/*
 * Plays btnClip once on this object's AudioSource, only while Constants reports sound on.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

    public AudioClip btnClip;

    public void PlayBtnSound()
    {
        if (Constants.isSoundOn())
        {
            GetComponent<AudioSource>().PlayOneShot(btnClip);
        }
    }
}
