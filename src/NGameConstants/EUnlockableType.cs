// What an unlockable unlocks, parsed from the unlockables file's >UNLOCK Type:Data.
namespace NGameConstants
{
    public enum EUnlockableType
    {
        Event,
        Item
    }
}
