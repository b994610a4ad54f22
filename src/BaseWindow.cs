/*
 * Base for UI windows: hiding goes through WindowManager, visibility maps to the panel alpha, and
 * the lifecycle hooks are empty for subclasses to override.
 */
using System;

using UnityEngine;

[Serializable]
public class ChildPanel
{
	public UIPanel childPanel;

	public int relativeZ = 1;
}


public class BaseWindow : MonoBehaviour
{
	[NonSerialized]
	public bool isShown;


	protected UIPanel panel;

	public ChildPanel[] childPanels;

	private void Awake()
	{
		panel = GetComponent<UIPanel>();
	}

	public bool IsVisible
	{
		get 
		{
			// Subclasses that declare their own Awake leave panel unset, so it is fetched here then.
			if (this.panel == null) this.panel = GetComponent<UIPanel>();
			// Visible means alpha is not approximately 0, so a partly faded panel counts as
			// visible.
			return !Mathf.Approximately(this.panel.alpha, 0F);
		}
		set
		{
			if (this.panel == null) this.panel = GetComponent<UIPanel>();
			this.panel.alpha = value ? 1F : 0F;
		} 
	}

	public virtual void Hide()
	{
		WindowManager.Instance.HideWindow(this);
	}

	public virtual void OnInit()
	{
	}

	public virtual void OnPreShow(object data = null)
	{
	}

	public virtual void OnShow(object data)
	{
	}

	public virtual void OnHide()
	{
	}
}
