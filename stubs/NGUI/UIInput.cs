// Stand-in for NGUI's UIInput: a text field whose value shows in its label, is kept in PlayerPrefs under savedAs
// (loaded when it starts, saved when it changes), and runs its onSubmit list when the text is submitted.
// Type is the stand-in's own way in for the host and tests: the keyboard's text, then its Enter.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;

	public string savedAs;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (!string.IsNullOrEmpty(savedAs))
			{
				PlayerPrefs.SetString(savedAs, mValue);
				PlayerPrefs.Save();
			}
			if (label != null)
			{
				label.text = mValue;
			}
		}
	}

	void Start()
	{
		if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs))
		{
			value = PlayerPrefs.GetString(savedAs);
		}
	}

	public void Submit()
	{
		current = this;
		EventDelegate.Execute(onSubmit);
		current = null;
	}

	// Stand-in only: the text typed into the active field of this object, then Enter.
	public static bool Type(GameObject go, string text)
	{
		UIInput input = go == null ? null : go.GetComponent<UIInput>();
		if (input == null || !go.activeInHierarchy)
		{
			return false;
		}
		input.value = text;
		input.Submit();
		return true;
	}
}
