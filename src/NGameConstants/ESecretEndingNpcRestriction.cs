// How a secret ending's NPC list limits the prom date: Normal (no limit), one of the listed NPCs, anyone
// but the NPC, or any NPC but that one.
namespace NGameConstants
{
    public enum ESecretEndingNpcRestriction
    {
        Normal,
        OneOfMany,
        NegatedAny,
        NegatedAndNpc
    }
}
