/*
 * Asset holding quotes that returns one at random, and from the editor context menu converts
 * between the list and a newline-separated text block.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[CreateAssetMenu]
public class Quotes : ScriptableObject
{
    public List<string> quotes;
    [Multiline]
    public string textDump;

    public string RandomQuote() {
        if (quotes == null || quotes.Count == 0) {
            return null;
        }
        return quotes[UnityEngine.Random.Range(0, quotes.Count)];
    }   

    [ContextMenu("To String")]
    public void DumpToString() {
        var sb = new StringBuilder();
        for (int i = 0; i < quotes.Count; i ++) {
            // Newlines go only between quotes, leaving no trailing break.
            if (i > 0) sb.Append("\n");
            sb.Append(quotes[i]);
        }
        textDump = sb.ToString();
    }

    [ContextMenu("From String")]
    public void GrabFromString() {
        // Empty lines are dropped, and a quote containing a newline comes back as several.
        quotes = new List<string>(textDump.Split(new string[]{"\n"}, System.StringSplitOptions.RemoveEmptyEntries));
    }
}
