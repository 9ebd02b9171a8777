/*
 * Names the scene's layers by their index from 0 to 31; indices 3, 5, 6 and 7 get no name here.
 */
using UnityEngine;
public enum eLayer
{
	Default					= 0,
	TransparentFX			= 1,
	IgnoreRaycast			= 2,		
	Water					= 4,		
	UI						= 8,
	sky						= 9,
	collision				= 10,	  
	player					= 11,
	checkPoint				= 12,
	bonusZone				= 13,
	loading					= 14,
	replayCam				= 15,
	radarObject				= 16,
	uiButton				= 17,
	offRoadZone				= 18,
	deadEnd					= 19,
	rbCollider				= 20,
	lapPoint				= 21,
	popup					= 22,
	bglayer					= 23,
	PlayerBox				= 24,
	CollisionWall			= 25,
	FlareCollider			= 26,
	clipping 				= 27,		
	opponent				= 28,
	opponentBox				= 29,
	CameraCollider			= 30,
	/// <summary>
	/// 31 is the highest index a Unity layer can have, so no further value fits.
	/// </summary>
	TerrainType				= 31,
}
