// Stand-in for NGUI's UILabel: a widget that shows a text.
public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
}
