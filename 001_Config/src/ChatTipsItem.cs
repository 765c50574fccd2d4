/*
 * Builds a centered tip or timestamp row in a chat list. OnAwake caches the label and background
 * sprite from the UIReference list. SetInfo or SetTimeInfo fills the label, then ProcessContent
 * measures the text and chooses between a wrapped 380-pixel width and free sizing. The background
 * is re-anchored to the resulting label, and GetHeight reports its height plus 20 pixels of
 * padding.
 */
using UnityEngine;

public class ChatTipsItem : ChatBaseUIItem
{
    UISprite Back;
    UILabel Content;
    UIReference r;

    public override void OnAwake()
    {
        base.OnAwake();
        // The null check on r keeps repeated OnAwake calls from redoing the lookup. ObjectList
        // slot 0 must hold the label and slot 1 the background sprite.
        if(r==null)
        {
            r = GetComponent<UIReference>();
            Content = r.ObjectList[0].GetComponent<UILabel>();
            Back = r.ObjectList[1].GetComponent<UISprite>();
        }
    }

    public override void SetInfo(chatspace.ChatItem Info)
    {
        base.SetInfo(Info);
        Content.text = Info.Text;
        ProcessContent(Info.Text);
        Back.ResetAndUpdateAnchors();
    }

    public void SetTimeInfo(chatspace.ChatItem Info)
    {
        base.SetInfo(Info);
        Content.text = chatspace.ChatUtils.GetOldTimer(Info.Time);
        ProcessContent(Content.text);
        Back.ResetAndUpdateAnchors();
    }

    const int MaxWidth = 380;
    /// <summary>
    /// Sums the glyph widths of the symbol-stripped text and stops as soon as the total passes
    /// MaxWidth. For example, 40 glyphs of 10 pixels pass 380 at the 39th glyph, so the label is
    /// fixed at 380 wide and grows in height. Shorter text sizes freely.
    /// </summary>
    void ProcessContent(string text)
    {
        bool iswrap = false;
        string withoutSymbols = NGUIText.StripSymbols(text);
        Font bitmapFont = Content.trueTypeFont;
        // Glyphs must be requested into the font texture before GetCharacterInfo can report their
        // widths.
        bitmapFont.RequestCharactersInTexture(text, Content.fontSize, Content.fontStyle);
        CharacterInfo info;
        float pixels = 0.0f;

        for (int i = 0; i < withoutSymbols.Length; ++i)
        {
            bitmapFont.GetCharacterInfo(withoutSymbols[i], out info, Content.fontSize);
            pixels += info.width;

            if (pixels > MaxWidth)
            {
                iswrap = true;
                break;
            }
        }

        if (iswrap)
        {
            Content.overflowMethod = UILabel.Overflow.ResizeHeight;
            Content.width = MaxWidth;
        }
        else
        {
            Content.overflowMethod = UILabel.Overflow.ResizeFreely;
        }
    }

    public override int GetHeight()
    {
        return Back.height + 20;
    }

}
