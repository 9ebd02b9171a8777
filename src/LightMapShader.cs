/*
 * Delegate signature for handlers that receive a GameObject and its lightmap shader data.
 */
using UnityEngine;

public delegate void LightMapShaderEventHandler(GameObject sender, ShaderLMDataStructure shaderData);
