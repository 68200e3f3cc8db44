/*
 * A gate that ends the game unless the ball's color matches this block's color. On entry it first
 * hides the ball mesh and raises OnTrigger, which ColorBlockGroup uses to play the animations.
 * Both happen before the invincibility check, so they run even when the ball is invincible. Colors
 * match when every channel differs by less than 1/256.
 */
using UnityEngine;
using TELVEREN.Foundation;
using System;

namespace TELVEREN.Game
{
    public class ColorCheckBlock : MonoBehaviour
    {
        [SerializeField]
        private Color color;

        [SerializeField]
        private MeshRenderer meshRenderer;

        [SerializeField]
        private Animator anim;

        [SerializeField]
        private string stateName;

        public Action OnTrigger;

        #region Accessors

        public Animator Anim
        {
            get { return anim; }
        }

        public String StateName
        {
            get { return stateName; }
        }
        #endregion

        #region Methods

        public void SetColor(Color color)
        {
            this.color = color;
        }

        public void ChangeMeshRendererColor()
        {
            // Using material rather than sharedMaterial gives this renderer its own copy, so other
            // objects on the same material keep their color.
            meshRenderer.material.color = color;
        }

        #endregion

        private void OnTriggerEnter()
        {
            GameLevel.BallMeshRenderer.gameObject.SetActive(false);

            if (OnTrigger != null)
            {
                OnTrigger();
            }

            if (GameLevel.IsInvincible)
            {
                return;
            }

            // check whether ball's color matches
            var ballColor = GameLevel.BallMeshRenderer.material.color;

            if (IsSameColor(ballColor, color))
            {
                return;
            }

            Log.Trace("Failed to pass color check block.");

            GameLevel.I.EndGame(false);
        }

        private bool IsSameColor(Color a, Color b)
        {
            if (!IsApproxTheSame(a.r, b.r)) return false;
            if (!IsApproxTheSame(a.g, b.g)) return false;
            if (!IsApproxTheSame(a.b, b.b)) return false;
            return IsApproxTheSame(a.a, b.a);
        }

        private bool IsApproxTheSame(float a, float b)
        {
           // For example, 0.500 and 0.503 differ by 0.003, under 0.0039, so they match. 0.500 and
           // 0.505 do not.
           return Mathf.Abs(a - b) < (1 / 256f);
        }
    }
}
