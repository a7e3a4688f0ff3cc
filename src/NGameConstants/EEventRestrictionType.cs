// The kind of an event restriction, parsed from the events file's >RESTRICTION Type:Data.
namespace NGameConstants
{
    public enum EEventRestrictionType
    {
        Location,
        Player_count,
        Tag,
        Item,
        Event,
        Love,
        From_Turn
    }
}
