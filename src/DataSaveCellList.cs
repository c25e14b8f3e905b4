/*
 * Records a cell list as the names of its cells, in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataSaveCellList : DataSave
{
	public List<string> cells = new List<string>();
	
	public DataSaveCellList( CellList list )
	{
		foreach ( var cell in list.Cells )
		{
			cells.Add( cell.name );
		}
	}
	
	public DataSaveCellList()
	{
		
	}
}
