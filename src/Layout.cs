/*
 * Marks scene objects as placement areas with a priority.
 */
using UnityEngine;
using System.Collections.Generic;

public class Layout : MonoComponent
{
	public int priority;
	
	public Vector3 GetRandomPoint()
	{
		// The point is picked on the object's mesh by the helper.
		return Helpers.GetRandomPointOnMesh( gameObject );
	}
	
	/// <summary>
	/// Objects with the tag but no Layout are skipped, and the result is ordered by priority.
	/// </summary>
	public static List<Layout> GetLayoutsWithTag( string tag )
	{
		var list = new List<Layout>();
		var taggedObjects = GameObject.FindGameObjectsWithTag( tag );
		foreach ( var taggedObject in taggedObjects ) 
		{
			var layout = taggedObject.GetComponent<Layout>();
			if ( !layout ) continue;
			list.Add( layout );
		}
		
		list.Sort( PriorityCompare );
		
		return list;
	}
	
	public static int PriorityCompare( Layout a, Layout b)
	{
		// Returns a positive result when b ranks higher, so the sort is descending: priorities 1
		// and 5 come out as 5 then 1.
		return b.priority - a.priority;
	}
}
