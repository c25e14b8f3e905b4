/*
 * Tags a layout object with the cell type it stands for.
 */
using UnityEngine;

public class LayoutCell : MonoComponent
{
	public CellType cellType;
}
