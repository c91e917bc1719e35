/*
 * Writes lightIntensity to every listed light every frame, so other changes to their intensity are
 * overwritten each frame.
 */
using UnityEngine;
// ReSharper disable once CheckNamespace
public class MainLights : MonoBehaviour
{
	public Light[] pointLights;
	public float lightIntensity = 1.5f;
	
	void Start()
	{
		
	}

	void Update()
	{
		foreach (Light pointLight in pointLights)
		{
			pointLight.intensity = lightIntensity;
		}
	}
}
