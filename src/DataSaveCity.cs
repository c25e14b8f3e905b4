/*
 * Records a city as one link entry for each of its links, in link order.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataSaveCity : DataSave
{
	public List<DataSaveCityLink> links;
	public DataSaveCity( City city )
	{
		links = new List<DataSaveCityLink>();
		foreach ( var l in city.links )
		{
			links.Add( new DataSaveCityLink(l) );
		}
	}
	
	public DataSaveCity()
	{
		
	}
}
