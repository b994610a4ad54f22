// Stand-in for NGUI's UIButtonColor: a button's state (normal, hover, pressed, disabled) and the colour of each.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.white;
	public Color disabledColor = Color.grey;

	public State state { get; set; }
}
