/*
 * Lists tiles that FallingTile drops together when one is hit.
 */
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
	public class TileGroup : MonoBehaviour
    {
        public GameObject[] Tiles;
    }
}
