/*
 * Records a link by its target city's marker-cell name, its distance and its path as cell names.
 */
using UnityEngine;

public class DataSaveCityLink : DataSave
{
	public string cityTo;
	public float distance;
	public DataSaveCellList path;
	
	public DataSaveCityLink( CityLink link )
	{
		cityTo = link.other.marker.cell.name;
		distance = link.distance;
		path = new DataSaveCellList(link.path);
	}
	
	public DataSaveCityLink()
	{
		
	}
}
