using UnityEngine;
using System.Collections.Generic;

public class Layout : MonoComponent
{
	public int priority;
	
	public Vector3 GetRandomPoint()
	{
		var v = Helpers.GetRandomPointOnMesh( gameObject );
		return v;
	}
	
	public static List<Layout> GetLayoutsWithTag( string tag )
	{
		var list = new List<Layout>();
		var layouts = GameObject.FindGameObjectsWithTag( tag );
		foreach ( var obj in layouts ) 
		{
			var layout = obj.GetComponent<Layout>();
			if ( !layout ) continue;
			list.Add( layout );
		}
		
		list.Sort( PriorityCompare );
		
		return list;
	}
	
	public static int PriorityCompare( Layout a, Layout b)
	{
		return b.priority - a.priority;
	}
}
