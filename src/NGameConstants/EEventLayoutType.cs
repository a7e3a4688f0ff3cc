// How an event scene places its NPC portraits, parsed from the events file's >LAYOUT Type:NPC1_NPC2...
// None (0) shows no NPC.
namespace NGameConstants
{
    public enum EEventLayoutType
    {
        None,
        Solo,
        Duo,
        Trio,
        Quartet,
        Team1to2,
        Team2to1,
        Team2to2,
        Team1to3,
        Team3to1
    }
}
