/*
 * Declares UnitPriest, a Unit subclass that adds nothing of its own.
 */
using UnityEngine;

public class UnitPriest : Unit
{
}
