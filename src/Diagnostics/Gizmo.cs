/*
 * Draws a wire sphere in the scene view at the object's position, in a set size and color.
 */
using UnityEngine;

namespace TELVEREN.Diagnostics
{
    public class Gizmo : MonoBehaviour
    {
        #region Variables

        [SerializeField]
        private float gizmoSize = 0.75f;

        [SerializeField]
        private Color gizmoColor = Color.yellow;

        #endregion

        #region Mono

        void OnDrawGizmos()
        {
            // Gizmos.color is shared drawing state, so it is set before every draw.
            Gizmos.color = gizmoColor;
            Gizmos.DrawWireSphere(transform.position, gizmoSize);
        }

        #endregion
    }
}
