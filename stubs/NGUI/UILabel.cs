// Stand-in for NGUI's UILabel: a widget showing text with font, effect, gradient and overflow settings.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8,
    }

    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    public string text = "";
    public int fontSize = 16;
    public FontStyle fontStyle = FontStyle.Normal;
    public Font trueTypeFont = new Font(); // a label carries its font (art: not shipped, a blank font)
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = Vector2.one;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.gray;
    public Overflow overflowMethod = Overflow.ShrinkContent;
    public int spacingY;
    public bool supportEncoding = true;

    // No glyphs are laid out without the art, so any point of the label answers with its first link.
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        return FirstUrl();
    }

    public string GetUrlAtPosition(Vector2 screenPos)
    {
        return FirstUrl();
    }

    string FirstUrl()
    {
        if (string.IsNullOrEmpty(text)) return null;
        int start = text.IndexOf("[url=");
        if (start < 0) return null;
        start += 5;
        int end = text.IndexOf(']', start);
        return end < 0 ? null : text.Substring(start, end - start);
    }
}
