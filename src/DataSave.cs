/*
 * Empty base type that marks classes as save data.
 */
using UnityEngine;

/// <summary>
/// Fields of subclasses of this type are picked up by the reflection walk in DataSaveObject, and
/// the save-file read and write methods only accept subclasses.
/// </summary>
public class DataSave
{

}
