using UnityEngine;

/// <summary>
/// Puts textures from Resources onto materials.
/// </summary>
public class ResourceLoader
{
	private static ResourceLoader instance = null;
	
	/// <summary>
	/// The one loader, made on first use.
	/// </summary>
	public static ResourceLoader Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ResourceLoader();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Loads the texture at resourceName and makes it the material's main texture.
	/// </summary>
	public void ApplyTextureResourceToMaterial(string resourceName, Material material)
	{
		material.mainTexture = Resources.Load(resourceName) as Texture2D;
	}
}
