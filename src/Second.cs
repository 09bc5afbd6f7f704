/*
 * Holds three serialized integers as a ScriptableObject asset.
 */
using UnityEngine;
using System;

[Serializable]
public class Second : ScriptableObject
{
	public int x;
	public int y;
	public int z;
}
