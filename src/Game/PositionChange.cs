using System;
using System.Collections;
using System.Collections.Generic;
using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game
{
    /// <summary>
    /// On trigger, moves the object after a delay by one randomly chosen local offset.
    /// </summary>
    public class PositionChange : MonoBehaviour
    {
        //Position offsets in local space to be chosen from.
        [SerializeField]
        private Vector3[] localPosDeltas;
        //delay amount when triggered.
        [SerializeField]
        private float delay;
        //move speed.
        [SerializeField]
        private float smooth = 10.0f;
        //the minimal distance the box will always stand for.
        [SerializeField]
        private float minDelta = 0.05f;

        #region Methods
        //This method is what mechanism use to to trigger the object and
        //since we only use this class to move global transform, then we don't need other checks.
        private void ChangePosition()
        {
            Log.Trace("Change position triggered for gameobject {0}.", gameObject.name);

            //Use delay as variable to realize invoking.
            Invoke("DelayedChangePosition", delay);
        }
        //Another function to create invoked transform moving logic.
        //Choose the local position and set target position.
        private void DelayedChangePosition()
        {
            // Picks uniformly from the offsets; the array must not be empty.
            int idx = Utils.Range(localPosDeltas.Length);
            Vector3 pos = localPosDeltas[idx];
            // Offsets add to the current position, so repeated triggers keep moving the object
            // further.
            Vector3 targetPos = transform.localPosition + pos;
            StartCoroutine(ChangePositionOverTime(targetPos));
        }

        //Using while-loop to realize the moving, check comparison by target position minus the current local position.
        private IEnumerator ChangePositionOverTime(Vector3 targetPos)
        {
            // The lerp closes part of the gap each frame, so the loop stops within minDelta and
            // then snaps to the target.
            while ((targetPos - transform.localPosition).magnitude > minDelta)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, Time.deltaTime * smooth);
                yield return null;
            }
            transform.localPosition = targetPos;
            Log.Trace("End change position over time.");
        }
        #endregion
    }
}
