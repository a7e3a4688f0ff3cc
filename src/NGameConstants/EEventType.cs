// The type of an event, parsed from the events file's >EVENT_TYPE. None (0, the default) marks the dummy
// event; NONE and StandardEvent are the other names the code gives None and Standard.
namespace NGameConstants
{
    public enum EEventType
    {
        None,
        Standard,
        Normal,
        LoveChoice,
        GoodRelationship,
        BigPlotline,
        Item,
        Cafeteria,
        Interactive_A_ChoosePlayer,
        Interactive_B_HelpOrHarm,
        Interactive_C_OtherPlayersStats,
        Special,
        Hidden,
        Invalid,
        NONE = None,
        StandardEvent = Standard
    }
}
