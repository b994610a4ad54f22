using UnityEngine;

public class WindowActionX3 : MonoBehaviour {   
	void Awake()
	{
		// This dialog is kept only in scene 1. Elsewhere it is destroyed at once, and OnDestroy
		// still runs.
		if(Application.loadedLevel != 1) 
			Destroy(gameObject);
	}

	// Its parent, the bank, is kept across loads: a banner left open goes with the next scene other than 1.
	void OnLevelWasLoaded(int level)
	{
		if(level != 1)
			Destroy(gameObject);
	}
	
	public void OnBtnBank () {
		IndicatorsMoneyWindow.Instance.ShowBank();
		Destroy(gameObject);
	}

	public void OnBtnExit () {		
		Destroy(gameObject);
	}

    void OnDestroy()
    {
        // Any close, including the early destroy, ends the sale event.
        EventX3Manager.Instance.isActive = false;
        if (BankController.bank != null)
        {
            BankController.bank.ClearBankDialogs();
        }
    }
}
