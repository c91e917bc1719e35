/*
 * One feed line for a GlobalStatsFeedSlot: which stat of the shared GlobalStatsData it reads and how
 * long the line appears, stays and fades. Types 0 to 3 are the four totals; type 4 is all bombs
 * (exploded plus defused). The text is read from the data each time, so it follows the live numbers,
 * and its words from the language file, with the number put in for #NUMBER#.
 */
public class GlobalStatsFeedShowConfig
{
    public float AppearTime { get; private set; }
    public float StayTime { get; private set; }
    public float FadeTime { get; private set; }

    private int _statType;
    private GlobalStatsData _data;

    public GlobalStatsFeedShowConfig(int statType, GlobalStatsData data, float appearTime, float stayTime, float fadeTime)
    {
        _statType = statType;
        _data = data;
        AppearTime = appearTime;
        StayTime = stayTime;
        FadeTime = fadeTime;
    }

    public string Text
    {
        get
        {
            switch (_statType)
            {
                case 0: return Line("6_GLOBAL_STATS_CASUALTIES", _data.Casulties);
                case 1: return Line("6_GLOBAL_STATS_SAVED", _data.Saved);
                case 2: return Line("6_GLOBAL_STATS_EXPLODED", _data.Exploded);
                case 3: return Line("6_GLOBAL_STATS_DEFUSED", _data.Defused);
                default: return Line("6_GLOBAL_STATS_ALL_BOMBS", _data.Exploded + _data.Defused);
            }
        }
    }

    private static string Line(string key, int number)
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(key).Replace("#NUMBER#", number.ToString());
    }
}
