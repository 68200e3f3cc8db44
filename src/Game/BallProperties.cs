/*
 * Holds references to the ball's transform, collider, rigidbody, renderer, buff effect and fader,
 * assigned in the inspector.
 */
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game {
    public class BallProperties : MonoBehaviour {

        public Transform ball;
        public SphereCollider ballCollider;
        public Rigidbody ballRigidbody;
        public MeshRenderer ballMeshRenderer;
        public GameObject buffEffect;

        public FadeObjectInOut fader;
    }
}
