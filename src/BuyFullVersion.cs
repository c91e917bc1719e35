/*
 * Purchase button. When triggered, it sends an analytics event, locks itself in a "working" state
 * and asks the IAP manager to buy the non-consumable. The result arrives through
 * OnTransactionResult, which is subscribed only while the button is enabled. A successful or
 * restored purchase shows "success" and loads the start scene after 3 s. Any other state shows the
 * message and restores the button 3 s later through ResetStatus.
 */
using UnityEngine;
using System.Collections;


public class BuyFullVersion: MonoBehaviour
{
	// REFERENCES
  	[SerializeField] private TMPro.TextMeshProUGUI _myMainLabel;
  	[SerializeField] private TMPro.TextMeshProUGUI _mySecondaryLabel;
  	[SerializeField] private TMPro.TextMeshProUGUI _errorLabel;
	[SerializeField] private Animator _myAnimator;
  	
	
	// MONOBEHAVIOUR API
	private void Start()
	{
		_errorLabel.text = string.Empty;
	}
	
	// MAIN FUNCTIONALITY
    private void ActionTriggered()
    {
		// ANALITICS EVENT
		string eventName = "purchaseButtonClicked";
		string analiticsResult = UnityEngine.Analytics.Analytics.CustomEvent(eventName).ToString();
		if (Debug.isDebugBuild || Logging.IsEnabled) 
		{
			Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, analiticsResult);
		}
		
        // Disabling the collider blocks repeated taps until ResetStatus re-enables it.
        ApplyWorkingStatus();

        if (IAP_Manager.Instance != null)
            IAP_Manager.Instance.BuyNonConsumable();
        else
            ApplyErrorStatus("Purchasing system is not initialized");
    }

    private void OnPurchase(PurchaseTransactionState transactionState)
    {
        Debug.Log("Transaction state received with status type: " + transactionState.StateType);
        // Restored counts as success, so an earlier purchase also leads to the start scene.
        if (transactionState.StateType == TransactionStateType.Succesful ||
            transactionState.StateType == TransactionStateType.Restored)
        {
            ApplySuccessStatus();
            StartCoroutine(CoR_GoToStartDelayed());
        }
        else
        {
            ApplyErrorStatus(transactionState.UserFriendlyMessage);
        }
    }

	// ON_ENABLE/DISABLE
    private void OnEnable()
    {
        IAP_Manager.Instance.OnTransactionResult += OnPurchase;
		
		ResetStatus();
    }

    private void OnDisable()
    {
        // Removing the handler again in OnDestroy is harmless, because removing a delegate that is
        // not attached does nothing.
        IAP_Manager.Instance.OnTransactionResult -= OnPurchase;
    }

    private void OnDestroy()
    {
        IAP_Manager.Instance.OnTransactionResult -= OnPurchase;
    }

    private void ApplyWorkingStatus()
    {
        _myMainLabel.text = "working...";
        _mySecondaryLabel.enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
        
		if (_myAnimator != null)
		{
			_myAnimator.SetBool("pop", false);
		}
    }

    public void ApplyErrorStatus(string userFriendlyMessage)
    {
        _myMainLabel.text = "error";
		_mySecondaryLabel.enabled = false;
        _errorLabel.text = userFriendlyMessage;
		
		if (_myAnimator != null)
		{
			_myAnimator.SetBool("pop", false);
		}
		
		// Invoked by name, so renaming ResetStatus breaks this delayed reset without a compile
		// error. The collider stays disabled until then.
		Invoke("ResetStatus", 3f);
    }

    private void ApplySuccessStatus()
    {
        _myMainLabel.text = "success";
        _mySecondaryLabel.enabled = false;
        _errorLabel.text = string.Empty;
		if (_myAnimator != null)
		{
			_myAnimator.SetBool("pop", false);
		}
		Invoke("ResetStatus", 3f);
    }

    public void ResetStatus()
    {
        _myMainLabel.text = "GET NOW";
        _mySecondaryLabel.enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
        _errorLabel.text = string.Empty;
    }
	
	// COROUTINES
    private IEnumerator CoR_GoToStartDelayed()
    {
		yield return new WaitForSeconds(3f);
        LevelManager.Instance.LoadLevel("01a_Start");
    }
}
