using UnityEngine;
using System;
/// <summary>
/// this enum is used to define Offroad Sound Type
/// </summary>
public enum eOffroadSoundType
{
	None=-1,
	Dirt=0,
	DirtAndSnow,
	Sand,
	qty
}
