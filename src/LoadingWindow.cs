/*
 * Shows a loading overlay that hides itself. Awake shows the container and the bar, then starts
 * HideOnStart. That coroutine fills the bar and waits a frame. It then waits frame by frame while
 * Photon is connected and ChangeSceneWindow is not on top. When either stops being true, it waits
 * one more frame, deactivates the container and the whole object, and resets the fill. Other code
 * moves the bar through ProgresLoading and HideLoaderBar.
 */
using UnityEngine;
using System.Collections;

public class LoadingWindow : BaseWindow
{	
	public static LoadingWindow Instance;
	
	public UILabel LabelInfo;
	
	public UISprite LoaderProgres;
	
	public GameObject LoaderBar;
	
	public GameObject Container;
	
	
	private void Awake()
	{
		Instance = this;
		LoaderBar.SetActive(true);
		LoaderProgres.fillAmount = 0;
		Container.SetActive(true);
		StartCoroutine(HideOnStart());
	}
	
	private IEnumerator HideOnStart() 
	{
		LoaderProgres.fillAmount = 1;
		yield return null;
		bool isNotChangeScene = WindowManager.Instance.GetTopWindow() == null || WindowManager.Instance.GetTopWindow().GetType() != typeof(ChangeSceneWindow);
		bool isConnected = PhotonNetwork.connectionState != ConnectionState.Disconnected;
		// If Photon is already disconnected, the loop never runs and the overlay hides after one
		// more frame.
		while (isConnected && isNotChangeScene)
		{
			isNotChangeScene = WindowManager.Instance.GetTopWindow() == null || WindowManager.Instance.GetTopWindow().GetType() != typeof(ChangeSceneWindow);
			isConnected = PhotonNetwork.connectionState != ConnectionState.Disconnected;
			yield return null;
		}
		yield return null;
		Container.SetActive(false);		
		// Deactivating the object stops this coroutine, and OnEnable does not start it again.
		gameObject.SetActive(false);
		LoaderProgres.fillAmount = 0;
	}
	
	void OnEnable()
	{
		Container.SetActive(true);
		LabelInfo.text = "Loading";		
		LoaderBar.SetActive(true);
	}
	
	void OnDestroy()
	{
		Instance = null;
	} 
	
	public void HideLoaderBar()
	{
		LoaderBar.SetActive(false);
	}
	
	public void ProgresLoading(float progress)
	{
		LoaderProgres.fillAmount = progress;
	}

	#region implemented abstract members of BaseWindow
	public override void OnInit ()
	{

	}
	
	public override void OnPreShow (object param = null)
	{

	}

	public override void OnShow(object param = null)
	{
	}

	public override void OnHide()
	{

	}

	#endregion
}
