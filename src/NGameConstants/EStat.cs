// The six player stats, numbered 0 to 5 (the highest-stat scan loops over them). Parsed from the events
// file, case-insensitively.
namespace NGameConstants
{
    public enum EStat
    {
        Smarts,
        Boldness,
        Creativity,
        Charm,
        Fun,
        Money
    }
}
