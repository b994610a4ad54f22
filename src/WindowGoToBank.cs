using UnityEngine;

public class WindowGoToBank : MonoBehaviour {   
	
	
	public void OnBtnBank () {
		IndicatorsMoneyWindow.Instance.ShowBank();
		Destroy(gameObject);
	}

	public void OnBtnExit () {		
		Destroy(gameObject);
	}
	
	void OnDestroy()
	{
        // This runs for both buttons and on scene unload. BankController.bank must exist.
        BankController.bank.ClearBankDialogs();
	}
}
