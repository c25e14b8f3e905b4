// Replacement for HeadLookController: a component holding the head-look settings (bending segments and the point
// to look at); it does not turn any bones.
using System;
using UnityEngine;

// A chain of bones from firstTransform to lastTransform that bends towards the target;
// responsiveness is how fast it follows.
[Serializable]
public class BendingSegment
{
	public Transform firstTransform;
	public Transform lastTransform;
	public float responsiveness = 5f;
}

public class HeadLookController : MonoBehaviour
{
	public Transform rootNode;
	public BendingSegment[] segments = new BendingSegment[0];
	// World point to look at.
	public Vector3 target = Vector3.zero;
	// 0: no bending, 1: full.
	public float effect = 1f;
}
