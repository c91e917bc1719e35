/*
 * Plain data holder for one playable venue. The constructor copies its arguments into settable
 * properties and derives four localization keys from the name. For example, SMALL_SHIP gives
 * 5_VENUE_SMALL_SHIP_DESCRIPTION and 5_VENUE_SMALL_SHIP_TINT_MESSAGE. The keys are computed once,
 * so changing VenueName afterwards does not update them.
 */
using UnityEngine;

public class Venue {

    #region Constructor
    public Venue(string _veName, TimeDifficulty _veDifficulty, int _minStartCiv, int _maxStartCiv, bool _evacAllowed, int _evacRate, int _minEndCiv, string _winImageName, string _loseImageName)
    {
        VenueName = _veName;
        VenueDifficulty = _veDifficulty;
        MinStartCivilians = _minStartCiv;
        MaxStartCivilians = _maxStartCiv;
        EvacuationAllowed = _evacAllowed;
        AverageEvacuationRate = _evacRate;
        MinEndCivilians = _minEndCiv;
        VenueStartingDescriptionKey = "5_VENUE_" + _veName + "_DESCRIPTION";
        VenueTiNTMessageKey = "5_VENUE_" + _veName + "_TINT_MESSAGE";
        SuccessTitleKey = "5_VENUE_" + _veName + "_SUCCESS_TITLE";
        SuccessBodyKey = "5_VENUE_" + _veName + "_SUCCESS_BODY";
        WinImageName = _winImageName;
        LoseImageName = _loseImageName;
    }
    #endregion

    #region Properties
    /// <summary>
    /// StartingStory also uses this as the resource name of the venue's ambience clip.
    /// </summary>
    public string VenueName { get; set; }
    public TimeDifficulty VenueDifficulty { get; set; }
    public int MinStartCivilians { get; set; }
    public int MaxStartCivilians { get; set; }
    public bool EvacuationAllowed { get; set; }
    public int AverageEvacuationRate { get; set; }
    public int MinEndCivilians { get; set; }
    public string VenueStartingDescriptionKey { get; set; }
    public string VenueTiNTMessageKey { get; set; }
    public string SuccessTitleKey { get; set; }
    public string SuccessBodyKey { get; set; }
    public string WinImageName { get; set; }
    /// <summary>
    /// LoseNeewsfeed looks this up under VenueImages in Resources.
    /// </summary>
    public string LoseImageName { get; set; }
    #endregion
}
