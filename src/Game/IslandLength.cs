/*
 * Measures an island's z span between its two markers and places the island so its start marker
 * sits at a given z. With the pivot at 10 and the start marker at 6, SetPosition(20) moves the
 * pivot to 24.
 */
using UnityEngine;

namespace TELVEREN.Game {
	public class IslandLength : MonoBehaviour {
		[SerializeField] Transform startMarker;
		[SerializeField] Transform endMarker;

		public float Length {
			get {
				return Mathf.Abs (startMarker.position.z - endMarker.position.z);
			}
		}

		public float PivotOffset {
			get {
				return this.transform.position.z - startMarker.position.z;
			}
		}

		public void SetPosition (float startPosZ)
		{
			Vector3 pos = this.transform.position;
			pos.z = startPosZ + PivotOffset;
			this.transform.position = pos;
		}
	}
}
