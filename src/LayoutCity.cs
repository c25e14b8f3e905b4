/*
 * Lists candidate cities for a layout, with a limit that defaults to 1.
 */
using UnityEngine;

public class LayoutCity : MonoComponent 
{
	public City[] cities;
	public int limit = 1;
}
