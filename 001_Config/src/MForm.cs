/*
 * Collects escaped fields into a query string and appends it to the base url, joining with '&'
 * when the url already has a query.
 */
using System;
using System.Text;

// Builds a GET url: the base url followed by the url-encoded fields.
public class MForm
{
    private readonly StringBuilder query = new StringBuilder();
    private readonly string url;

    public MForm(string url)
    {
        this.url = url;
    }

    public void AddField(string key, string value)
    {
        // A null value becomes empty; for example, AddField("a b","1") then AddField("c",null)
        // gives "a%20b=1&c=".
        query.Append(query.Length == 0 ? "" : "&").Append(Uri.EscapeDataString(key)).Append('=').Append(Uri.EscapeDataString(value ?? string.Empty));
    }

    public string ToUString()
    {
        if (query.Length == 0)
        {
            return url;
        }
        return url + (url.Contains("?") ? "&" : "?") + query;
    }
}
