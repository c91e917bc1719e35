/*
 * Shows a discount badge when the app is not fully unlocked, purchasing is initialized and a
 * RemoteSettings promotion is enabled with a percentage. The badge animates in 1.2 s after Start.
 */
using UnityEngine;
using System.Collections;

public class FullVersionSaleInfo: MonoBehaviour
{
	private const string _promotionEnabledRemoteKey = "PROMO_IS_ENABLED";
	private const string _promotionPercentageRemoteKey = "PROMO_PERCENTAGE_OFF_VALUE";
	
	[SerializeField] private Animator _animator;
	[SerializeField] private TMPro.TextMeshProUGUI _label;
	
	void Start()
	{
		if (Debug.isDebugBuild)
		{
			RemoteSettings.ForceUpdate();
		}

		if (AppModel.Instance.CurrentVersionState() == VersionState.FullUnlocked) { return; }
		if (IAP_Manager.Instance == null) { return; }
		if (!IAP_Manager.Instance.IsInitialized) { return; }
		
		if (RemoteSettings.HasKey(_promotionEnabledRemoteKey) && RemoteSettings.GetBool(_promotionEnabledRemoteKey) && RemoteSettings.HasKey(_promotionPercentageRemoteKey))
		{
			int percentageDiscount = RemoteSettings.GetInt(_promotionPercentageRemoteKey, 40);
			if (percentageDiscount <= 0 || percentageDiscount >= 100)
			{
				Debug.LogException(new System.Exception("Discount value cannot be set to: " + percentageDiscount + ". Setting to 40"));
				percentageDiscount = 40;
			}
			// The percentage is held to 1–99 above, so "##" prints one or two digits; for example,
			// 40 shows as "-40%" with the number enlarged.
			_label.text = string.Format("-<size=120%>{0}</size><size=80%>%</size>", percentageDiscount.ToString("##"));
			StartCoroutine(CoR_Show());
		}
	}
	
	private IEnumerator CoR_Show()
	{
		yield return new WaitForSeconds(1.2f);
		_animator.SetTrigger("show");
	}

}
