/// <summary>
/// The lightmap data of an object's shader, handed to LightMapShaderEventHandler listeners.
/// </summary>
public class ShaderLMDataStructure
{
}
