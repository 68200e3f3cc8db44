/*
 * Plays a set animator state. The methods are private, so they are reached only by name, for
 * example through TriggerBlock's Invoke.
 */
using System;
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
	public class AnimBlock : MonoBehaviour
    {
        [SerializeField]
        private Animator anim;

        [SerializeField]
        private string stateName;

		private bool ended;

		private void PlayAnim()
		{ 
			anim.Play(stateName);
		}

        private void PlayAnimRandom()
        {
            int factor = Utils.Range(2);
            // A 0 plays the plain state. Any other result plays the same name with an "_r" suffix.
            if (factor == 0)
            {
                anim.Play(stateName);
            }
            else
            {
                anim.Play(string.Format("{0}_r", stateName));
            }
        }
    }
}
