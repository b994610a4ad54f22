/*
 * Sets scene-wide rendering for a level: Start publishes this object in the static instance and,
 * if requested, swaps the global ambient light; OnDestroy restores it. Depending on memory
 * settings and arena size, it either drops light probes or spawns a high-resolution prefab loaded
 * from Resources.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	public static LevelManager instance;
	public GameObject[] ResurrectPoints;
	public bool useCustomAmbientLight;
	public Color ambientLight;
	/// <summary>
	/// Ambient light in effect before Start, kept for OnDestroy to restore; only assigned when
	/// useCustomAmbientLight is true.
	/// </summary>
	Color defaultAmbientLight;
	public bool isLargeArena;
	public float minimumY = -10;
	
	void Start ()
	{
		instance = this;
		if(useCustomAmbientLight)
		{
			defaultAmbientLight = RenderSettings.ambientLight;
			RenderSettings.ambientLight = ambientLight;
		}
		if ((Settings.lowMemory && !isLargeArena) || (Settings.lowMemoryLargeArena && isLargeArena))
			LightmapSettings.lightProbes = null;
		else
		{
			// An object named Arena1 loads Levels/Arena1_hr; a missing resource gives null and
			// nothing is spawned.
			GameObject highResLevel = Resources.Load("Levels/" + gameObject.name + "_hr") as GameObject;
			if(highResLevel != null)
				Instantiate(highResLevel, Vector3.zero, Quaternion.Euler(0,0,0));
		}
	}
	
	void CheckMeshRenderers()
	{
		Shader shader = Shader.Find("Custom/DiffuseDoubleSide");
		
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
		for(int i = 0; i < meshRenderers.Length; ++i)
		{
			if(meshRenderers[i] != null)
			if(meshRenderers[i].sharedMaterial != null)
			if(meshRenderers[i].sharedMaterial.shader != null)
			if(meshRenderers[i].sharedMaterial.shader.name == "Diffuse Detail" || meshRenderers[i].sharedMaterial.shader.name == "MADFINGER/Environment/Lightmap + Wind_NO_LM")
			{
				meshRenderers[i].sharedMaterial.shader = shader;
			}
		}
	}
	
	void OnDestroy()
	{
		if(useCustomAmbientLight)
		{
			RenderSettings.ambientLight = defaultAmbientLight;
		}
	}
}
