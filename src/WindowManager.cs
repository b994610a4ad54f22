using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the UIRoot object; the windows (BaseWindow) are its children. Shows a window by its type,
/// hides it, and keeps the shown windows in order, the last shown on top.
/// </summary>
public class WindowManager : MonoBehaviour
{
	public static WindowManager Instance;

	// Windows that are made anew for each show (such as MessageBox, which destroys itself).
	public BaseWindow[] windowPrefabs;

	private List<BaseWindow> shownWindows = new List<BaseWindow>();

	/// <summary>
	/// The type of the window on top, or null when none is shown.
	/// </summary>
	public static Type topWindowType
	{
		get
		{
			if (Instance == null)
			{
				return null;
			}
			BaseWindow top = Instance.GetTopWindow();
			return top != null ? top.GetType() : null;
		}
	}

	void Awake()
	{
		Instance = this;
		BaseWindow[] windows = GetComponentsInChildren<BaseWindow>(true);
		for (int i = 0; i < windows.Length; i++)
		{
			windows[i].OnInit();
		}
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void ShowWindow(Type windowType)
	{
		ShowWindow(windowType, null);
	}

	public void ShowWindow(Type windowType, bool hideOtherWindows)
	{
		ShowWindow(windowType, new WindowShowParams(hideOtherWindows));
	}

	/// <summary>
	/// Shows the window of this type over the others, or, when the params ask to hide the others, in
	/// place of the windows shown through this manager.
	/// </summary>
	public void ShowWindow(Type windowType, WindowShowParams showParams)
	{
		BaseWindow window = FindWindow(windowType);
		if (window == null)
		{
			Debug.Log("WindowManager: no window " + windowType);
			return;
		}
		object data = showParams != null ? showParams.data : null;
		if (showParams != null && showParams.hideOtherWindows)
		{
			BaseWindow[] shown = shownWindows.ToArray();
			for (int i = 0; i < shown.Length; i++)
			{
				if (shown[i] != null && shown[i] != window)
				{
					HideWindow(shown[i]);
				}
			}
		}
		shownWindows.Remove(window);
		window.gameObject.SetActive(true);
		window.OnPreShow(data);
		window.IsVisible = true;
		window.isShown = true;
		shownWindows.Add(window);
		window.OnShow(data);
	}

	public void HideWindow(BaseWindow window)
	{
		if (window == null)
		{
			return;
		}
		shownWindows.Remove(window);
		window.isShown = false;
		window.OnHide();
		window.IsVisible = false;
		window.gameObject.SetActive(false);
	}

	/// <summary>
	/// The last shown window that is still shown, or null.
	/// </summary>
	public BaseWindow GetTopWindow()
	{
		for (int i = shownWindows.Count - 1; i >= 0; i--)
		{
			if (shownWindows[i] == null || !shownWindows[i].isShown)
			{
				shownWindows.RemoveAt(i);
				continue;
			}
			return shownWindows[i];
		}
		return null;
	}

	private BaseWindow FindWindow(Type windowType)
	{
		BaseWindow[] windows = GetComponentsInChildren<BaseWindow>(true);
		for (int i = 0; i < windows.Length; i++)
		{
			if (windows[i].GetType() == windowType)
			{
				return windows[i];
			}
		}
		if (windowPrefabs != null)
		{
			for (int i = 0; i < windowPrefabs.Length; i++)
			{
				if (windowPrefabs[i] != null && windowPrefabs[i].GetType() == windowType)
				{
					GameObject windowObject = Instantiate(windowPrefabs[i].gameObject) as GameObject;
					windowObject.transform.parent = transform;
					windowObject.transform.localScale = Vector3.one;
					BaseWindow window = windowObject.GetComponent<BaseWindow>();
					window.OnInit();
					return window;
				}
			}
		}
		return null;
	}
}
