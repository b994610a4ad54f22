/// <summary>
/// How WindowManager shows a window: whether the windows shown now are hidden first, and the data
/// handed to the window's OnPreShow/OnShow.
/// </summary>
public class WindowShowParams
{
	public bool hideOtherWindows;

	public object data;

	public WindowShowParams(bool hideOtherWindows)
	{
		this.hideOtherWindows = hideOtherWindows;
	}

	public WindowShowParams(bool hideOtherWindows, object data)
	{
		this.hideOtherWindows = hideOtherWindows;
		this.data = data;
	}
}
