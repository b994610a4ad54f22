/*
 * Keeps one bank object alive across scenes and runs in-app purchases through either the Google or
 * the Amazon store, chosen by Settings.currentStore. InitShop gathers the ProductInfo buttons and
 * their store ids, disables the buttons and starts the store SDK. The store's callbacks fill arr
 * with the ids it offers, and Init then enables the matching buttons. A purchase goes out through
 * BuyProductWithId, and the success callbacks credit coins and crystals; on Google, owned items
 * are consumed one by one from the purchases queue. It also tracks the X3 event, which triples
 * rewards, and shows its banner and countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;

public class BankController : MonoBehaviour
{
    /// <summary>
    /// Limit on consume retries: consumePurchaseFailedEvent raises ERROR_CONSUME, and retries stop
    /// once it reaches 8.
    /// </summary>
    private const int MAX_ERROR_CONSUME = 8;
    /// <summary>
    /// Static, so the X3 banner is shown at most once per app run, even if the bank object is
    /// recreated.
    /// </summary>
    static public bool IntroWasShown = false;
	
	public List<ProductInfo> listProducts = new List<ProductInfo>();//список локально описанных продуктов которые сопоставлены с продуктами в аккоунте разработчика игры по соответствующему id продукта
	
	/// <summary>
	/// Queue of Google product ids that are owned but not yet consumed; consumption always starts
	/// from the first entry and moves on in consumePurchaseSucceededEvent.
	/// </summary>
	private List<string> purchases = new List<string>();
	/// <summary>
	/// Store ids gathered by InitShop for the active store, one per ProductInfo; empty until
	/// InitShop has run.
	/// </summary>
	private List<string> productIds = new List<string>();
    public static  BankController bank;// контроллер должен быть одним для игры, переход между сценами
    /// <summary>
    /// Stops a second purchase while a request is pending; it is cleared 3 seconds later or by any
    /// store callback, whichever comes first.
    /// </summary>
    public bool internetBlock = false;//производится ли покупка

    private int buyCoins;//количество монет на продажу
    private int buyCrystals;//количество кристалов на продажу
    private float price;
    public AudioClip soundBuyCoins;

    /// <summary>
    /// Stays null until a store reply arrives; Init reads it, so Init must not run before then.
    /// </summary>
    private string[] arr;//массив тех продуктов что доступны для покупки

	private int ERROR_CONSUME = 0;
	private bool isSDKActive;
	
	public bool isActionX3Enable = false;
	private float timerActionX3;
	private bool isBankDestroyed = false;

	void Awake () {
		// A second bank, for example from reloading a scene, destroys itself. The flag makes its
		// Start and Update do nothing, since Destroy only takes effect later.
		if (bank != null)
		{
		    isBankDestroyed = true;
		    Destroy(gameObject);
			return;
		}

		bank = this;
		DontDestroyOnLoad(gameObject);
		arr = null;
	}


    void Start()
    {
        if (isBankDestroyed)
            return;



        // Handles both a change in the X3 event and its first check at startup, so the flag is set
        // without waiting for an event.
        HOTween.Init(false, false, false);
        EventX3Manager.EventX3Updated += OnEventX3Updated;
        OnEventX3Updated();
    }

    public bool isBankReady()
    {
        // Counts as ready as soon as InitShop has collected ids, even before the store replies.
        return this.productIds.Count > 0;
    }
	
	//Действия с индикаторами времени оставшегося до конца мега акции
	void Update()
	{
		if (isBankDestroyed)
		    return;

		UpdateActionX3();
	}
	
	
	//Выводим индикатор X3 если он еще не выведен
	private void ShowActionX3Banner()
	{
		if (!Settings.isMenuTutorialDone())
			return;
		 
        if (!Settings.isGameTutorialDone ())
            {
                return;
                }


        
		GameObject original = Resources.Load("UI/ActionX3/X3Banner") as GameObject;
		if (original == null)
	                  {
		
			return;
	                   }
		original = UnityEngine.Object.Instantiate(original) as GameObject;
		
		// Putting the banner under the bank, which survives scene loads, makes it survive them
		// too. The local position and scale are reset because reparenting keeps the world
		// transform.
		original.transform.parent = transform;
		original.transform.localPosition = Vector3.zero;
		original.transform.localScale = Vector3.one;		
	}
	
	//Показать окно легкой покупки кристалл
	public void ShowGoToBank()
	{
		GameObject goToBank = Resources.Load("UI/GoToBank/GoToBank") as GameObject;
						if (goToBank == null)
						{
							return;
						}
		
						goToBank = GameObject.Instantiate (goToBank) as GameObject;
		
						goToBank.transform.parent = transform;
						goToBank.transform.localPosition = Vector3.zero;
						goToBank.transform.localScale = Vector3.one;
	}
	
	public void ClearBankDialogs()
	{
		StartCoroutine(ClearWithDelay());
	}
	
	IEnumerator ClearWithDelay()
		{
				// Waits one frame so dialogs destroyed this frame are really gone before unused
				// assets are unloaded.
				yield return null;
				Resources.UnloadUnusedAssets();
			
		}
	
	//Обновляем таймер обратного отсчета мегаакции
	private void UpdateActionX3()
	{
		if (!isActionX3Enable || EventX3Manager.Instance == null)
		     return;
		
		// Refreshes once per real-time second and ignores Time.timeScale. For example, timeToEnd
		// 90061 gives 1 day, 1 h, 1 min, 1 s, shown as "TIME LEFT: 25:01:01" because days are
		// folded into hours.
		if (Time.realtimeSinceStartup - timerActionX3 >= 1.0f)
		{
			var time = TimeSpan.FromSeconds(EventX3Manager.Instance.timeToEnd);
			string timeLeftText = string.Format(
			"TIME LEFT: {0:00}:{1:00}:{2:00}",
			time.Days * 24 + time.Hours,
			time.Minutes,
			time.Seconds);
			
			if (BankWindow.instance != null)
				BankWindow.instance.EventSliderWeeklyLabel.text = timeLeftText;
				
			timerActionX3 = Time.realtimeSinceStartup;
		}
	}
	
	private void OnEventX3Updated()
	{
		if (EventX3Manager.Instance == null)
			return;
		
		isActionX3Enable = EventX3Manager.Instance.isActive;
		
		// If a tutorial is still running, the banner waits for it to finish. Each call may start
		// another waiting coroutine, but the IntroWasShown check inside it lets only one of them
		// show the banner.
		if (!IntroWasShown && isActionX3Enable)
		{
		    if (!Settings.isGameTutorialDone() || !Settings.isMenuTutorialDone())
		    {
		        StartCoroutine(WaitForTutorials ());
		    }
		    else
		    {
                IntroWasShown = true;
                ShowActionX3Banner();
		        
		    }
		}
		

        // The money indicator may not exist yet in this scene, so a coroutine waits for it before
        // passing on the X3 flag.
        StartCoroutine(WaitIndicatorsMoneyWindow ());

        // Makes an open BankWindow run its OnEnable again, so it shows the new X3 state.
        if (BankWindow.instance != null)
            BankWindow.instance.gameObject.SendMessage("OnEnable", SendMessageOptions.DontRequireReceiver);
	}
	
		
	IEnumerator WaitForTutorials ()
    {
        while (!Settings.isGameTutorialDone () || !Settings.isMenuTutorialDone ())
        {
            yield return null;
        }
        
        if (!IntroWasShown && isActionX3Enable)
        {
            IntroWasShown = true;
            ShowActionX3Banner();
        }
    }

	IEnumerator WaitIndicatorsMoneyWindow()
	{
		while(IndicatorsMoneyWindow.Instance == null)
		{
			yield return null;
		}
		
		IndicatorsMoneyWindow.Instance.SetActionX3(isActionX3Enable);
	}
	
	private void OnDestroy()
	{
		EventX3Manager.EventX3Updated -= OnEventX3Updated;
	}

    IEnumerator InitWithDelay()
    {
        yield return null;
        Init();
    }

    public void InitShop()
    {
		// Runs only when the list is empty or its first entry is a destroyed object from an
		// unloaded scene; otherwise the shop is already set up. A list of live products returns at
		// once.
		if (listProducts.Count == 0 || listProducts[0] == null)
		{
			listProducts.Clear();
			// The true argument also collects inactive ProductInfo components, so buttons in
			// hidden windows are included.
			listProducts.AddRange(WindowManager.Instance.GetComponentsInChildren<ProductInfo>(true));
			// If an earlier store reply already filled arr, the new buttons are enabled one frame
			// later, with no new store query needed.
			if (this.arr != null && this.arr.Length > 0)
			{
				StartCoroutine(InitWithDelay());
			}
		}
		else
		{
			return;
		}
        
		productIds.Clear();

        foreach (ProductInfo inf in listProducts)
		{
		    if (Settings.currentStore == Settings.typeStore.GoogleMarketStore)
		    {
		        productIds.Add(inf.ProductIdGoogle);
		    }
		    else
		    {
		        productIds.Add(inf.ProductIdAmazone);
		    }
            // Every button starts disabled; only Init enables those the store confirms.
            inf.BtnDisable(true);
        }
        
        if (productIds.Count == 0)
	    {
	        UnityEngine.Debug.LogError("Bank inapps list is empty");
	        return;
	    }

		if (Settings.currentStore == Settings.typeStore.GoogleMarketStore)
		{
            Debug.Log("init google");
		    // On Google, billingSupportedEvent follows and asks for the inventory. On Amazon, the
		    // item data request is sent at once.
		    GoogleIAB.init(Settings.PublicKey);
		}
		else
		{
            Debug.Log("init amazon");
            AmazonIAP.initiateItemDataRequest(productIds.ToArray());
		}
		Debug.Log("amount in-apps = " + productIds.Count);
	}

	void OnEnable()
    {
        OnEventX3Updated();
		internetBlock=false;
		Debug.Log("Enable bank controller");
		
		if (Settings.currentStore == Settings.typeStore.GoogleMarketStore)
		{
			GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		}
		else
		{
            Debug.Log("Amazon events add");
            AmazonIAP.Log("Enforcing call of static ctor.");
			AmazonIAPManager.onSdkAvailableEvent += amazonSdkAvailableEvent;
			AmazonIAPManager.onGetUserIdResponseEvent += amazonGetUserIdResponseEvent;
			AmazonIAPManager.itemDataRequestFinishedEvent += amazonItemDataRequestFinishedEvent;
			AmazonIAPManager.itemDataRequestFailedEvent += amazonItemDataRequestFailedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent += amazonPurchaseSuccessfulEvent;
			AmazonIAPManager.purchaseFailedEvent += amazonFailedEvent;
		}
		
	}

    void OnDisable()
    {
		// Unsubscribes the handlers added in OnEnable, so a disabled or destroyed bank gets no
		// more store callbacks.
		StopCoroutine(InternetLockDisable());
		
		if (Settings.currentStore == Settings.typeStore.GoogleMarketStore)
		{
			GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		}
		else
		{
			AmazonIAPManager.onSdkAvailableEvent -= amazonSdkAvailableEvent;
			AmazonIAPManager.onGetUserIdResponseEvent -= amazonGetUserIdResponseEvent;
			AmazonIAPManager.itemDataRequestFinishedEvent -= amazonItemDataRequestFinishedEvent;
			AmazonIAPManager.itemDataRequestFailedEvent -= amazonItemDataRequestFailedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent -= amazonPurchaseSuccessfulEvent;
			AmazonIAPManager.purchaseFailedEvent -= amazonFailedEvent;
		}
    }
	
	void Init()
	{
		//доступные продукты определяем через запрос
		foreach (ProductInfo i in listProducts)
		{
			Debug.Log("===" + i);
			// Looks for the product id among the offered ids and stops at the first match.
			// Products the store does not list stay disabled.
			for (int j = 0; j < arr.Length; j++)
			{
				if (Settings.currentStore == Settings.typeStore.GoogleMarketStore)
				{
					if (i.ProductIdGoogle == arr[j])
					{
						Debug.Log(" equal find " + arr[j]);
						i.BtnDisable(false);
						break;
					}
				}
				else if (i.ProductIdAmazone == arr[j])
				{
					Debug.Log(" equal find " + arr[j]);
					i.BtnDisable(false);
					break;
				}
			}
		}
	}

   
    /// <summary>
    /// Выбрана определенна покупка
    /// </summary>
    /// <param name="id"></param>
	public void BuyProductWithId(string id, int coins, int crystals, float p)
	{
	    if (internetBlock)
	    {
	        return;
	    }

	    // Rewards triple during the X3 event. For example, 100 coins gives buyCoins 300;
	    // OnProductBuySuccess then recomputes this from the ProductInfo whose id matches.
	    buyCoins  = coins * (isActionX3Enable ? 3 : 1);
	    buyCrystals  = crystals * (isActionX3Enable ? 3 : 1);
	    price = p;
        Debug.Log("preparing to purchase product: " + id);
        if (Settings.currentStore == Settings.typeStore.GoogleMarketStore)
        {
            GoogleIAB.purchaseProduct(id);
        }
        else
		{
			AmazonIAP.initiatePurchaseRequest(id);
		}
        // The lock is set only after the request is sent. InternetLockDisable lifts it after 3
        // seconds if no callback arrives first.
        internetBlock = true;
        StartCoroutine(InternetLockDisable());
	}

	IEnumerator InternetLockDisable()
	{
		yield return new WaitForSeconds(3f);
		internetBlock = false;
		Debug.Log("InternetLock = disable");
	}

	private void OnProductBuySuccess(string id)
	{
	    // The amounts from the matching ProductInfo replace those set in BuyProductWithId. If no
	    // id matches, the earlier values stay, and so does price, which feeds the statistics.
	    foreach (ProductInfo productInfo in listProducts)
	    {
	        if (Settings.currentStore == Settings.typeStore.GoogleMarketStore)
	        {
	            if (productInfo.ProductIdGoogle == id)
	            {
	                buyCoins = productInfo.AmountCoins * (isActionX3Enable ? 3 : 1);
	                buyCrystals = productInfo.AmountCrystals * (isActionX3Enable ? 3 : 1);
    	            break;
	            }
	        }
	        else
	        {
	            if (productInfo.ProductIdAmazone == id)
	            {
	                buyCoins = productInfo.AmountCoins * (isActionX3Enable ? 3 : 1);
	                buyCrystals = productInfo.AmountCrystals * (isActionX3Enable ? 3 : 1);
                    break;
	            }
	        }
	    }

	    // The reward is added to the saved totals in ProtectedPrefs. For example, 50 saved coins
	    // plus a 300-coin purchase gives 350.
	    Settings.CoinsCount = ProtectedPrefs.LoadInt("CoinsCount_") + buyCoins;
	    Settings.CrystalCount = ProtectedPrefs.LoadInt("CrystalCount_") + buyCrystals;
	    ProtectedPrefs.SaveBool("ShowDamage", true);
	    IndicatorsMoneyWindow.Instance.UpdateLabelCoinsAndCrystal();
		PlayerActionStatistics.BuyCurrency(id, price);
	}
	
	//Установить активен ли индикатор ожидания какой-то команды
	public void SetEnableIndictatorLoading(bool b)
	{
		// Hiding is skipped when no LoadingWindow exists; showing goes through WindowManager.
		if (!b)
		{
			if (LoadingWindow.Instance == null)
				return;
		
			LoadingWindow.Instance.Hide();
		}
		else
		{
			WindowShowParams param = new WindowShowParams(true, null);
			WindowManager.Instance.ShowWindow(typeof (LoadingWindow), param);
		}
	}
   
    
    public void PlaySoundBuyProduct()
	{
		if (soundBuyCoins!=null)
		{
		}
	}
	
	#region

	    private void billingSupportedEvent()
    {
        Debug.Log("DebInfo billingSupportedEvent");
        // Inventory can only be queried after billing is confirmed, so productIds must already be
        // filled by InitShop.
        GoogleIAB.queryInventory(productIds.ToArray());
    }
	
	private void billingNotSupportedEvent(string error)
    {
        Debug.LogWarning("DebInfo billingNotSupportedEvent: " + error);
    }
	
	private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        // The ids the store offers become arr, which Init then matches against the buttons.
        arr = skus.Select(sku => sku.productId).ToArray();
        var skuString = string.Join(", ", arr);
        var purchaseString = string.Join(", ", purchases.Select(p => p.productId).ToArray());
        var result = string.Format("queryInventorySucceededEvent;    Purchases: [{0}], Skus: [{1}]", purchaseString, skuString);

        Debug.Log("DebInfo " + result);
        // Items still owned from earlier purchases are queued and consumed one at a time, starting
        // with the first. Each success in consumePurchaseSucceededEvent moves on to the next.
        foreach (var p in purchases)
        {
            this.purchases.Add(p.productId);
        }
        if (this.purchases.Any())
        {
            GoogleIAB.consumeProduct(this.purchases.First());
        }
        Init();
    }
	
	private void queryInventoryFailedEvent(string error)
    {
		Debug.LogWarning("DebInfo Google: queryInventoryFailedEvent: " + error);
		SetEnableIndictatorLoading(false);
		internetBlock = false;
    }
	
	private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("DebInfo purchaseCompleteAwaitingVerificationEvent. purchaseData: "+purchaseData+", signature: "+signature);
		SetEnableIndictatorLoading(false);
		internetBlock = false;
    }
	
	private void purchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("DebInfo Google: purchaseSucceededEvent: "+purchase);
        OnProductBuySuccess(purchase.productId);
        // Consumes the item right after the reward so it can be bought again. Its id is not in the
        // purchases queue, so removing it in the success callback changes nothing.
        GoogleIAB.consumeProduct(purchase.productId);
		SetEnableIndictatorLoading(false);
		internetBlock = false;
    }
    
	private void purchaseFailedEvent(string error, int response)
    {
        Debug.LogWarning("purchaseFailedEvent: "+error);
		// A failed purchase retries consuming the last queued item but does not raise
		// ERROR_CONSUME.
		if (this.purchases.Any() && ERROR_CONSUME < MAX_ERROR_CONSUME)
		{
			GoogleIAB.consumeProduct(this.purchases.Last());
		}
		SetEnableIndictatorLoading(false);
		internetBlock = false;
    }
	
		private void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: "+purchase);
        // Removes one copy of the id. The next queued item is consumed, and the retry counter
        // resets only when the queue is empty.
        this.purchases.Remove(purchase.productId);
        if (this.purchases.Any())
        {
            GoogleIAB.consumeProduct(this.purchases.First());
        }
		else
		{
			this.ERROR_CONSUME = 0;
		}
		SetEnableIndictatorLoading(false);
		internetBlock = false;
    }
	
		    private void consumePurchaseFailedEvent(string error)
    {
        Debug.LogWarning("consumePurchaseFailedEvent: "+error);
		// Each failure raises the counter. For example, after the eighth failure ERROR_CONSUME is
		// 8 and no more retries are made, until the queue empties and the counter resets.
		this.ERROR_CONSUME++;
		if (this.purchases.Any() && ERROR_CONSUME < MAX_ERROR_CONSUME)
		{
			GoogleIAB.consumeProduct(this.purchases.Last());
		}
		SetEnableIndictatorLoading(false);
		internetBlock = false;
    }
	
	#endregion

	

    #region Amazon

    void amazonSdkAvailableEvent( bool isSandboxMode )
    {
        Debug.Log( "Amazon SDK available in sandbox mode: " + isSandboxMode );

		// Unsubscribes itself, so the item data request is sent only once, however often the SDK
		// reports it is available.
		AmazonIAPManager.onSdkAvailableEvent -= amazonSdkAvailableEvent;
		
        //запрос на покупку можно отправлать только после прихода этого события!!!
       AmazonIAP.initiateItemDataRequest(productIds.ToArray());
		
		SetEnableIndictatorLoading(false);
		internetBlock = false;
		
		isSDKActive = true;
    }


    void amazonGetUserIdResponseEvent( string userId )
    {
        Debug.Log( "Amazon: User: " + userId );
		SetEnableIndictatorLoading(false);
		internetBlock = false;
    }


    void amazonItemDataRequestFinishedEvent( List<string> unavailableSkus, List<AmazonItem> availableItems )
    {
        Debug.Log( "amazonItemDataRequestFinishedEvent " + unavailableSkus.Count + " " + availableItems.Count );
        
        var items = availableItems.Select( y => y.sku ).ToArray();
        
        string actualItems = string.Join( ", ", items );       
        
        string unavailable = string.Join( ", ", unavailableSkus.ToArray() );

        var result = string.Format( "Item data request finished;    Unavailable skus: [{0}], Available skus: [{1}]", unavailable, actualItems );

        Debug.Log( result );
            
        // The array is sized to the available items and filled in order, then Init enables the
        // matching buttons.
        arr = new string[availableItems.Count];
        int i = 0;
        Debug.Log("Resault arr dostupnih products:");
        
        foreach (AmazonItem ai in availableItems)
        {
			arr[i]= ai.sku;
			i++;
        	Debug.Log(ai.sku);
    	}
      
		Init();
		
        SetEnableIndictatorLoading( false );
		internetBlock = false;
    }


    void amazonItemDataRequestFailedEvent()
    {
        Debug.LogWarning( "Amamzon: Item data request failed." );
        SetEnableIndictatorLoading( false );
		internetBlock = false;
    }


    void amazonPurchaseSuccessfulEvent( AmazonReceipt receipt )
    {
        Debug.Log( "Amazon: purchaseSuccessfulEvent: " + receipt );
        
        // Amazon passes the bought sku straight to the reward step; there is no consume step here.
        OnProductBuySuccess(receipt.sku );
        
        SetEnableIndictatorLoading( false );
		internetBlock = false;
    }


    void amazonFailedEvent( string error )
    {
        Debug.LogWarning( "purchaseFailedEvent: " + error );
        SetEnableIndictatorLoading( false );
		internetBlock = false;
    }


    void amazonPurchaseUpdatesRequestSuccessfulEvent( List<string> skus, List<AmazonReceipt> availableItems )
    {
        Debug.Log( "amazonPurchaseUpdatesRequestSuccessfulEvent");
        
        SetEnableIndictatorLoading( false );
		internetBlock = false;
    }


    void amazonPurchaseUpdatesRequestFailedEvent()
    {
        Debug.LogWarning( "Amazon: Purchase updates request failed." );
		SetEnableIndictatorLoading( false );
		internetBlock = false;
    }
    
    #endregion
    
}
