using UnityEngine;

public class WindowGoToBank : MonoBehaviour {   
	
	
	public void OnBtnBank () {
		IndicatorsMoneyWindow.instance.ShowBank();
		Destroy(gameObject);
	}

	public void OnBtnExit () {		
		Destroy(gameObject);
	}
	
	void OnDestroy()
	{
        // This runs for both buttons and on scene unload. BankController.instance must exist.
        BankController.instance.ClearBankDialogs();
	}
}
