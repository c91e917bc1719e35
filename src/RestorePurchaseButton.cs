/*
 * Restore-purchases button wired to IAP_Manager events. Awake destroys the full-version label, the
 * error label and this object, deactivating it first. When triggered it shows a working label and
 * either restores at once or starts initialisation and sets initForcedByUser, so the init result
 * then starts the restore. Transaction results set a success or error label, and both schedule
 * ResetStatus after three seconds; handlers are added on enable and removed on disable and on
 * destroy.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Purchasing;

public class RestorePurchaseButton : MonoBehaviour {

    public GameObject fullVersionLabel;
    public TextMeshProUGUI myLabel;
    public TextMeshProUGUI errorLabel;

    public string workingLabelTranslationKey;
    public string errorLabelTranslationKey;
    public string successLabelTranslationKey;
    /// <summary>
    /// Set only when this button starts initialisation, so init results started elsewhere neither
    /// trigger a restore nor show an error here.
    /// </summary>
    bool initForcedByUser = false;

    void Awake()
    {
        Destroy(fullVersionLabel);
        // Deactivation takes effect immediately, while Destroy only completes at the end of the
        // frame.
        gameObject.SetActive(false);
        Destroy(gameObject);
        Destroy(errorLabel.gameObject);
    }

    void Start()
    {
        errorLabel.text = string.Empty;
    }

    private void ActionTriggered()
    {
        ApplyWorkingStatus();
        if (IAP_Manager.Instance.IsInitialized)
        {
            IAP_Manager.Instance.RestorePurchases();
        }
        else
        {
            IAP_Manager.Instance.InitalizePurchasing();
            initForcedByUser = true;
        }
    }

    /// <summary>
    /// Fires for every init result; without the flag both success and failure are ignored.
    /// </summary>
    private void ActionAfterInitialisation(bool initSucces)
    {
        Debug.Log("OnInit received with flag: " + initSucces);

        if(initSucces && initForcedByUser)
        {
            IAP_Manager.Instance.RestorePurchases();
            initForcedByUser = false;
        }
        else if(initForcedByUser)
        {
            ApplyErrorStatus("Cannot initialize purchasing");
        }
    }

    private void OnRestore(PurchaseTransactionState transactionState)
    {
        Debug.Log("Transaction state received with status type: " + transactionState.StateType);
        // Succesful and Restored both count as success; any other state shows the transaction's
        // user-friendly message.
        if(transactionState.StateType == TransactionStateType.Succesful || transactionState.StateType == TransactionStateType.Restored)
        {
            ApplySuccessStatus();
        }
        else
        {
            ApplyErrorStatus(transactionState.UserFriendlyMessage);
        }
    }

    void OnEnable()
    {
        // Removing a handler that is not subscribed does nothing in C#, so the second removal in
        // OnDestroy after OnDisable has no effect.
        IAP_Manager.Instance.OnInitResult += ActionAfterInitialisation;
        IAP_Manager.Instance.OnTransactionResult += OnRestore;
        ResetStatus();
    }

    void OnDisable()
    {
        IAP_Manager.Instance.OnInitResult -= ActionAfterInitialisation;
        IAP_Manager.Instance.OnTransactionResult -= OnRestore;
    }

    void OnDestroy()
    {
        IAP_Manager.Instance.OnInitResult -= ActionAfterInitialisation;
        IAP_Manager.Instance.OnTransactionResult -= OnRestore;
    }

    void ApplyWorkingStatus()
    {
        myLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue(workingLabelTranslationKey);
        // The collider stays off until ResetStatus enables it again.
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public void ApplyErrorStatus(string userFriendlyMessage)
    {
        myLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue(errorLabelTranslationKey);
        initForcedByUser = false;
        errorLabel.text = userFriendlyMessage;
        // Invoke finds ResetStatus by name, so renaming that method would silently stop the reset.
        Invoke("ResetStatus", 3f);
    }

    void ApplySuccessStatus()
    {
        myLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue(successLabelTranslationKey);
        initForcedByUser = false;
        errorLabel.text = string.Empty;
        Invoke("ResetStatus", 3f);
    }

    /// <summary>
    /// Restores the translated label and its reveal effect when those child components exist,
    /// re-enables the collider and clears the error text; also runs on every enable.
    /// </summary>
    public void ResetStatus()
    {
        TranslateText translator = GetComponentInChildren<TranslateText>();
        if (translator != null) translator.Translate();

        MenuElementDecipher lineDecipher = GetComponentInChildren<MenuElementDecipher>();
        if (lineDecipher != null) lineDecipher.RevealText();

        GetComponent<BoxCollider2D>().enabled = true;


        errorLabel.text = string.Empty;
    }
}
