// Stand-in for NGUI's UISprite: a widget that shows a sprite of an atlas by name.
public class UISprite : UIBasicSprite
{
	public string spriteName;
}
