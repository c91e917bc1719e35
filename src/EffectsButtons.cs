/*
 * Connects debug buttons and sliders to image effects on the camera object named MainCamera. Start
 * caches this object's Image and each effect component from that camera. Each DisableEnable method
 * flips one effect's enabled flag and tints the button green when on and white when off, while
 * each Adjust method copies a slider value into one effect setting. Every handler needs Start to
 * have run and the camera to carry all six effect components.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class EffectsButtons : MonoBehaviour {

    /// <summary>
    /// Image of the button this script sits on; its colour shows the state of whatever effect this
    /// instance last toggled.
    /// </summary>
    Image button;
    BloomOptimized bloom;
    BlurOptimized blur;
    Fisheye fishEye;
    Grayscale grayScale;
    ColorCorrectionCurves colorCorrection;
    ScreenOverlay screenOverlay;
    void Start()
    {
        button = GetComponent<Image>();

        // Found by object name, so renaming the camera object breaks every lookup below.
        Camera mainCam = GameObject.Find("MainCamera").GetComponent<Camera>();

        bloom = mainCam.GetComponent<BloomOptimized>();
        blur = mainCam.GetComponent<BlurOptimized>();
        fishEye = mainCam.GetComponent<Fisheye>();
        grayScale = mainCam.GetComponent<Grayscale>();
        colorCorrection = mainCam.GetComponent<ColorCorrectionCurves>();
        screenOverlay = mainCam.GetComponent<ScreenOverlay>();
    }

    /// <summary>
    /// The tint goes on this instance's single Image, so if one instance toggles several effects
    /// the colour reflects only the last toggle.
    /// </summary>
    public void DisableEnableBloom()
    {
        if (!bloom.enabled)
        {
            bloom.enabled = true;
            SetButtonActive(true);
        }
        else if (bloom.enabled)
        {
            bloom.enabled = false;
            SetButtonActive(false);
        }
    }

    public void AdjustBloomTreshold(Slider slide)
    {
        // The slider value is written as it is; only the slider's own min and max bound it.
        bloom.threshold = slide.value;
    }

    public void AdjustBloomIntensity(Slider slide)
    {
        bloom.intensity = slide.value;
    }

    public void AdjustBloomBlurSize(Slider slide)
    {
        bloom.blurSize = slide.value;
    }

    public void DisableEnableBlur()
    {
        if (!blur.enabled)
        {
            blur.enabled = true;
            SetButtonActive(true);
        }
        else if (blur.enabled)
        {
            blur.enabled = false;
            SetButtonActive(false);
        }
    }

    public void AdjustBlurDownsample(Slider slide)
    {
        // The slider value is truncated to int, so 2.9 gives a downsample of 2.
        blur.downsample = (int)slide.value;
    }

    public void AdjustBlurSize(Slider slide)
    {
        blur.blurSize = slide.value;
    }

    public void AdjustBlurIterations(Slider slide)
    {
        // Truncated the same way, e.g. 3.7 gives 3 iterations.
        blur.blurIterations = (int)slide.value;
    }

    public void DisableEnableFishEye()
    {
        if (!fishEye.enabled)
        {
            fishEye.enabled = true;
            SetButtonActive(true);
        }
        else if (fishEye.enabled)
        {
            fishEye.enabled = false;
            SetButtonActive(false);
        }
    }

    public void DisableEnableGrayscale()
    {
        if (!grayScale.enabled)
        {
            grayScale.enabled = true;
            SetButtonActive(true);
        }
        else if (grayScale.enabled)
        {
            grayScale.enabled = false;
            SetButtonActive(false);
        }
    }

    public void DisableEnableColorCorrection()
    {
        if (!colorCorrection.enabled)
        {
            colorCorrection.enabled = true;
            SetButtonActive(true);
        }
        else if (colorCorrection.enabled)
        {
            colorCorrection.enabled = false;
            SetButtonActive(false);
        }
    }

    public void AdjustSaturation(Slider slide)
    {
        colorCorrection.saturation = slide.value;
    }

    public void changeSaturationCurve()
    {

    }

    public void DisableEnableScreenOverlay()
    {
        if (!screenOverlay.enabled)
        {
            screenOverlay.enabled = true;
            SetButtonActive(true);
        }
        else if (screenOverlay.enabled)
        {
            screenOverlay.enabled = false;
            SetButtonActive(false);
        }
    }


    /// <summary>
    /// Green marks an effect turned on, white one turned off.
    /// </summary>
    void SetButtonActive(bool setActive)
    {
        if (setActive)
        {
            button.color = Color.green;
        }
        else if (!setActive)
        {
            button.color = Color.white;
        }
    }
}
