/*
 * Button action that stops the AudioSource, swaps in the clip and plays it, so each press restarts
 * it.
 */
using Assets.Scripts.Other.UI;
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI.Actions
{
    public class PlayAudio : ButtonAction
    {
        public AudioClip clip;
        public AudioSource audioSource;

        public override void Preform()
        {
            audioSource.Stop();
            audioSource.clip = clip;
            audioSource.Play();
        }
    }
}
