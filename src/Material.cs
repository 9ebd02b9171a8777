using UnityEngine;

/// <summary>
/// Member names match shader texture property names, so ToString() of a member yields the property
/// name. qty (4) counts slots.
/// </summary>
public enum eMaterialTextureSlot
{
	_MainTex = 0,
	_Lightmap,
	_BlendTex,
	_Cube,
	qty
}

/// <summary>
/// Custom Enum to define different materials
/// </summary>
public enum eMaterialType
{
	none					= -1,	//this is added for sky bg enum cast exception
	road					= 0,
	ground					= 1,
	vegetation				= 2,
	lights,
	glow,
	sky,
	walls,
	background				= 7,
	props					= 8,
	lightmaps				= 9,
	alpha_textures,
	specular_cubemap
}
