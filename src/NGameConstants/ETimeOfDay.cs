// The time of day that picks the map sprites; Day is 0.
namespace NGameConstants
{
    public enum ETimeOfDay
    {
        Day,
        Evening
    }
}
