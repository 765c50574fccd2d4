// Stand-in for NGUI's UISprite: a widget showing a named sprite of an atlas.
public class UISprite : UIBasicSprite
{
    public string spriteName;
}
