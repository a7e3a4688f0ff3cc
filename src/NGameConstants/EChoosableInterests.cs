// The lovable NPCs a player can choose as interest, named as their speaker tags.
namespace NGameConstants
{
    public enum EChoosableInterests
    {
        POLLY,
        VERA,
        LIAM,
        DAMIEN,
        SCOTT,
        MIRANDA
    }
}
