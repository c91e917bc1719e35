/*
 * On start, picks one quote at random and sets its localization key on the TranslateText before
 * translating it. The matching attribution is written straight into the author field, because
 * authors are stored as literal strings rather than keys.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;


public class LoseQuote : MonoBehaviour {
    #region Initial setup
    public TranslateText quote;
    public TextMeshProUGUI author;

    int rnd;

    /// <summary>
    /// Each entry pairs a localization key at index 0 with a literal display string at index 1.
    /// </summary>
    List<string[]> quotes = new List<string[]>
    {
        new string[]{"3_LOSE_SCREEN_QUOTE_01", "— Dr. Seuss"},
        new string[]{"3_LOSE_SCREEN_QUOTE_02", "— Thomas A. Edison"},
        new string[]{"3_LOSE_SCREEN_QUOTE_03", "— Winston Churchill"},
        new string[]{"3_LOSE_SCREEN_QUOTE_04", "— Ralph Waldo Emerson"},
        new string[]{"3_LOSE_SCREEN_QUOTE_05", "— Bram Stoker, Dracula"},
        new string[]{"3_LOSE_SCREEN_QUOTE_06", "— Theodore Roosevelt"},
        new string[]{"3_LOSE_SCREEN_QUOTE_07", "— Thomas A. Edison"},
        new string[]{"3_LOSE_SCREEN_QUOTE_08", "— Robert F. Kennedy"},
        new string[]{"3_LOSE_SCREEN_QUOTE_09", "— H.G. Wells"},
        new string[]{"3_LOSE_SCREEN_QUOTE_10", "— Jack Canfield"},
        new string[]{"3_LOSE_SCREEN_QUOTE_11", "— Stephen Richards"}
    };

	void Start () {
        // Integer Random.Range excludes the maximum, so with 11 entries rnd falls in 0..10.
        rnd = Random.Range(0, quotes.Count);
        quote.rootKey = quotes[rnd][0];
        quote.Translate();
        author.text = quotes[rnd][1];
    }
    #endregion
}
