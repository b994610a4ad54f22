/*
 * Drives one in-app purchase entry in the bank window. On enable it shows the pack amount: coins,
 * or crystals when the coin amount is 0. When EventX3Manager's event is active it shows a
 * triple-amount version instead. Clicking opens the loading window and starts the purchase through
 * BankController with the id for the current store.
 */
#region

using UnityEngine;

#endregion

/// <summary>
/// Holds info of single in app purchase
/// </summary>
public class ProductInfo : MonoBehaviour
{
    #region Public properties

    public string ProductIdIOS;
	public string ProductIdGoogle;
	public string ProductIdAmazone;
	public int AmountCoins;
	public int AmountCrystals;
	public float Price;

	public UIButton BtnBuy;

	public UILabel LabelAmount;

    public GameObject objectActionX3;
    public UILabel labelNewAmount;
    public UILabel labelOldAmount;

    #endregion

    #region Public methods

    void OnEnable()
    {
        CheckActionX3();

        // A pack with 0 coins is treated as a crystal pack. Example: 500 coins shows 500 normally
        // and 1500 in the x3 offer, with 500 as the old amount.
        if (AmountCoins == 0)
        {
            LabelAmount.text = AmountCrystals.ToString();
            labelNewAmount.text = (AmountCrystals*3).ToString();
        }
        else
        {
            LabelAmount.text = AmountCoins.ToString();
            labelNewAmount.text = (AmountCoins * 3).ToString();
        }

        labelOldAmount.text = LabelAmount.text;
    }

    public void CheckActionX3()
    {
        // Hides the whole parent of LabelAmount, not just the label, while the x3 event is active.
        LabelAmount.transform.parent.gameObject.SetActive(!EventX3Manager.Instance.isActive);
        objectActionX3.SetActive(EventX3Manager.Instance.isActive);
    }

	public void BtnClick()
	{
        WindowShowParams wsp = new WindowShowParams(false, null);
        WindowManager.Instance.ShowWindow(typeof(LoadingWindow), wsp);
        // No purchase is started if the loading window could not be shown.
        if (LoadingWindow.Instance == null)
        {
            return;
        }

        LoadingWindow.Instance.HideLoaderBar();
        LoadingWindow.Instance.LabelInfo.text = "Waiting";

		// Google store builds use the Google id; every other store value uses the Amazon id.
		if(Settings.currentStore == Settings.typeStore.GoogleMarketStore)
		{
			BankController.bank.BuyProductWithId(ProductIdGoogle, AmountCoins, AmountCrystals, Price);
			Debug.Log("Btn_click");
		}
		else
		{
			BankController.bank.BuyProductWithId(ProductIdAmazone, AmountCoins, AmountCrystals, Price);
			Debug.Log("Btn_click");
		}		
	}

	public void BtnDisable(bool disable)
	{
		// Disabling both sets the Disabled state and hides the button; enabling reverses both.
		if(!disable)
		{
			BtnBuy.state = UIButtonColor.State.Normal;
			BtnBuy.gameObject.SetActive(true);
		}
		else
		{
			BtnBuy.state = UIButtonColor.State.Disabled;
			BtnBuy.gameObject.SetActive(false);
		}
	}
	#endregion
}
