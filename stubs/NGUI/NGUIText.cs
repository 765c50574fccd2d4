// Stand-in for NGUI's NGUIText: the label markup helpers ([rrggbb]colour[-], [b], [url=...] and the like).
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUIText
{
    static readonly Regex Symbols = new Regex(@"\[(?:[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8}|-|/?[bisuc]|/?sub|/?sup|url=[^\]]*|/url)\]");

    // The colour as the six hex digits of label markup, e.g. FF8000.
    public static string EncodeColor(Color c)
    {
        Color32 c32 = c;
        return c32.r.ToString("X2") + c32.g.ToString("X2") + c32.b.ToString("X2");
    }

    public static string EncodeColor(string text, Color c)
    {
        return "[" + EncodeColor(c) + "]" + text + "[-]";
    }

    public static string StripSymbols(string text)
    {
        return text == null ? null : Symbols.Replace(text, "");
    }
}
