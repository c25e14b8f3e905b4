/*
 * Serializable record tying a name to parent, piece and clone transforms.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterHook
{
    [HideInInspector]
    public string name;

    public Transform parent;
    public Transform piece;
    public Transform clone;
}
