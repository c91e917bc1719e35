/*
 * Debug controls for scene lights: toggling a light object with a green or white button tint,
 * setting intensities from one shared slider, and cycling render modes. Render modes go Auto,
 * ForcePixel, ForceVertex and back to Auto, with the label showing Important, Not Important or
 * Auto for the new mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightEffectsButton : MonoBehaviour {

    public Slider slider;
    public Text text;


    Image button;
    public Light[] flashLights;

    void Start()
    {
        button = GetComponent<Image>();
    }

    public void EnableDisableLight(GameObject lightGO)
    {
        // Tests activeInHierarchy, so an object hidden by an inactive parent counts as off;
        // SetActive(true) then sets its own flag, but it can stay hidden.
        if (lightGO.activeInHierarchy)
        {
            lightGO.SetActive(false);
            button.color = Color.white;
        }
        else if (!lightGO.activeInHierarchy)
        {
            lightGO.SetActive(true);
            button.color = Color.green;
        }
    }

    public void UpdateLightIntensity(Light light)
    {
        light.intensity = slider.value;
    }

    /// <summary>
    /// Applies the same slider value to every light in the inspector-set flashLights array.
    /// </summary>
    public void UpdateManyLightsIntensity()
    {
        foreach (Light light in flashLights)
        {
            light.intensity = slider.value;
        }
    }

    public void UpdateManyLightsRederMode(GameObject holder)
    {
        // Only lights on active objects are found, the holder included. Each light advances one
        // step from its own current mode, so lights that start in different modes stay out of
        // step, and the label ends up showing the last light's new mode.
        Light[] lights = holder.GetComponentsInChildren<Light>();
        foreach (Light light in lights)
        {
            if (light.renderMode == LightRenderMode.Auto)
            {
                light.renderMode = LightRenderMode.ForcePixel;
                text.text = "Important";
            }
            else if (light.renderMode == LightRenderMode.ForcePixel)
            {
                light.renderMode = LightRenderMode.ForceVertex;
                text.text = "Not Important";
            }
            else if (light.renderMode == LightRenderMode.ForceVertex)
            {
                light.renderMode = LightRenderMode.Auto;
                text.text = "Auto";
            }
        }
    }

    public void UpdateLightsRederMode(Light light)
    {

        if (light.renderMode == LightRenderMode.Auto)
        {
            light.renderMode = LightRenderMode.ForcePixel;
            text.text = "Important";
        }
        else if (light.renderMode == LightRenderMode.ForcePixel)
        {
            light.renderMode = LightRenderMode.ForceVertex; 
            text.text = "Not Important";
        }
        else if (light.renderMode == LightRenderMode.ForceVertex)
        {
            light.renderMode = LightRenderMode.Auto;
            text.text = "Auto";
        }
    }

}
