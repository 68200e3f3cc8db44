// Stand-in for FadeObjectInOut, a community engine script; nothing calls its members.
using UnityEngine;

public class FadeObjectInOut : MonoBehaviour
{
}
