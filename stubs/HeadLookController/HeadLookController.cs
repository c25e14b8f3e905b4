// Replacement for HeadLookController: a component holding the head-look settings (bending segments and the point
// to look at); it does not turn any bones.
using System;
using UnityEngine;

// A chain of bones that bends towards the target; responsiveness is how fast it follows.
[Serializable]
public class BendingSegment
{
	public float responsiveness = 5f;
}

public class HeadLookController : MonoBehaviour
{
	public BendingSegment[] segments = new BendingSegment[0];
	// World point to look at.
	public Vector3 target = Vector3.zero;
}
