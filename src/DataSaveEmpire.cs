/*
 * Root of the empire save file, combining turn, camera, simulation, every cell and every
 * registered save object.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataSaveEmpire : DataSave
{
	public int turn;
	public Vector3 cameraPosition;
	public Quaternion cameraRotation;
	public DataSaveSimulation simulation;
	public List<DataSaveObject> savedObjects = new List<DataSaveObject>();
	public List<DataSaveCell> cells = new List<DataSaveCell>();	
}
