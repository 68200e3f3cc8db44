using UnityEngine;

namespace TELVEREN.Game
{
    /// <summary>
    /// Steers the ball from the finger (mouse button 0) once the level has started.
    /// </summary>
    public class PlayerControl : MonoBehaviour
    {
        public enum ControlMethods
        {
            // Drag: the finger's horizontal travel moves the ball by that much, scaled.
            MethodOne,
            // Point: the finger's place across the screen is where the ball goes.
            MethodTwo,
        }

        [SerializeField]
        ControlMethods controlMethod;

        // World width that the screen width maps onto in MethodTwo, centred on x = 0.
        [SerializeField]
        float mobileMapDist;

        // World distance per pixel of drag in MethodOne.
        [SerializeField]
        float mobileSensitivity;

        // Smallest world distance MethodOne moves by.
        [SerializeField]
        float minMobileSens;

        // Smallest change of target that MethodTwo acts on.
        [SerializeField]
        float mobileSwitchDist;

        // Finger x where MethodOne last moved the ball.
        float lastX;

        public float MobileMapDist
        {
            get { return mobileMapDist; }
        }

        public float MobileSensitivity
        {
            get { return mobileSensitivity; }
        }

        public float MinMobileSens
        {
            get { return minMobileSens; }
        }

        public float MobileSwitchDist
        {
            get { return mobileSwitchDist; }
        }

        public void SetMapDist(float value)
        {
            mobileMapDist = value;
        }

        public void SetSensitivity(float value)
        {
            mobileSensitivity = value;
        }

        public void SetMinSens(float value)
        {
            minMobileSens = value;
        }

        public void SetSwitchDist(float value)
        {
            mobileSwitchDist = value;
        }

        public void SetControlMethod(ControlMethods method)
        {
            controlMethod = method;
        }

        void Update()
        {
            if (!GameLevel.I.Started)
            {
                return;
            }

            float x = Input.mousePosition.x;
            if (Input.GetMouseButtonDown(0))
            {
                lastX = x;
            }
            if (!Input.GetMouseButton(0))
            {
                return;
            }

            HorizontalMove move = GameLevel.HorizontalMove;
            switch (controlMethod)
            {
                case ControlMethods.MethodOne:
                    float dist = (x - lastX) * mobileSensitivity;
                    if (Mathf.Abs(dist) >= minMobileSens)
                    {
                        move.MoveXDistance(dist);
                        lastX = x;
                    }
                    break;
                case ControlMethods.MethodTwo:
                    float targetX = (x / Screen.width - 0.5f) * mobileMapDist;
                    if (Mathf.Abs(targetX - move.TargetX) >= mobileSwitchDist)
                    {
                        move.MoveToX(targetX);
                    }
                    break;
            }
        }
    }
}
