/*
 * Puts a TextMeshProUGUI into a group of the shared TMProAutoSizeManager, named by
 * fontAutoSizeGroup, so every element with the same name ends up with the same maximum font size.
 * On enable it creates the manager if none exists, subscribes, and asks for a recalculation; a
 * finished translation asks for one too. Awake keeps the designer's fontSizeMax so each
 * recalculation can start from it again.
 */
using UnityEngine;
using TMPro;

public class TMProAutoSizeElement : MonoBehaviour
{

    public string fontAutoSizeGroup = "1";

    private bool isSubscribed;
    private TextMeshProUGUI myTextComponent;
    /// <summary>
    /// The ceiling set in the inspector; ResetFontSize restores it so a group can grow back after
    /// getting shorter text.
    /// </summary>
    private float originalMaxSize;

    void Awake()
    {
        myTextComponent = gameObject.GetComponent<TextMeshProUGUI>();
        originalMaxSize = myTextComponent.fontSizeMax;
        // Auto sizing must be on, because fontSize is then the size that fits, which is what the
        // manager compares.
        myTextComponent.enableAutoSizing = true;
    }

    public float CurrentTextSize()
    {
        if (myTextComponent != null)
        {
            return myTextComponent.fontSize;
        }
        else
        {
            Debug.Log("No text component found on this gameobject. Returning 300 as default value");
            // 300 is also the manager's starting ceiling, so an element with no text component
            // never lowers its group.
            return 300;
        }
    }

    public void AdjustFontSize(float newFontSize)
    {
        if (myTextComponent != null)
        {
            myTextComponent.fontSizeMax = newFontSize;
            // The mesh is rebuilt at once so that fontSize reflects the new ceiling when the
            // manager reads it in the same frame.
            myTextComponent.ForceMeshUpdate();
        }
    }

    public void ResetFontSize()
    {
        if (myTextComponent != null)
        {
            myTextComponent.fontSizeMax = originalMaxSize;
            myTextComponent.ForceMeshUpdate();
        }
    }

    void SubsribeToGroup()
    {
        // The guard keeps repeated enables from adding this element to its group twice.
        if (!isSubscribed)
        {
            TMProAutoSizeManager.Instance.AddElement(this);
            isSubscribed = true;
        }

        if (myTextComponent == null)
        {
            myTextComponent = GetComponent<TextMeshProUGUI>();
        }

    }

    public void OnTextTranslated()
    {
        TMProAutoSizeManager.Instance.RecalculateFontSizeValues();
    }

    void OnEnable()
    {
        if (TMProAutoSizeManager.Instance == null)
        {
            // The manager must exist and have Instance set through SetUp before SubsribeToGroup
            // reaches it through Instance.
            GameObject asm = new GameObject("TextAutoSizeManager");
            asm.AddComponent<TMProAutoSizeManager>();
            asm.GetComponent<TMProAutoSizeManager>().SetUp();
            SubsribeToGroup();
        }
        else
            SubsribeToGroup();

        TMProAutoSizeManager.Instance.RecalculateFontSizeValues();
    }

    void OnDisable()
    {
        TMProAutoSizeManager.Instance.RemoveElement(this);
        isSubscribed = false;
    }

	void OnDestroy ()
    {
        TMProAutoSizeManager.Instance.RemoveElement(this);
        isSubscribed = false;
    }
}
