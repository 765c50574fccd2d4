/*
 * Loads the list of words not allowed in names and messages (one Word attribute a row).
 * CheckTextSafe tells whether a text holds none of them, ignoring case; ReplaceUnSafeText masks
 * each one found with as many '*'.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class unsafeconfig
{
    public static readonly string urlKey = "unsafeconfig";
    private static List<string> Words = new List<string>();

    public static void Parse(XmlNode node)
    {
        List<string> words = new List<string>();
        if (node != null)
        {
            foreach (XmlElement _XmlElement in node.ChildNodes)
            {
                string word = _XmlElement.GetAttribute("Word");
                if (word.Length > 0)
                {
                    words.Add(word);
                }
            }
        }
        Words = words;
    }

    public static bool CheckTextSafe(string text)
    {
        foreach (string word in Words)
        {
            if (text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return false;
            }
        }
        return true;
    }

    public static string ReplaceUnSafeText(string text)
    {
        foreach (string word in Words)
        {
            int at;
            while ((at = text.IndexOf(word, StringComparison.OrdinalIgnoreCase)) >= 0)
            {
                text = text.Substring(0, at) + new string('*', word.Length) + text.Substring(at + word.Length);
            }
        }
        return text;
    }
}
