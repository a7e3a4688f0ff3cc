// The moment of a shopkeeper line: greeting, item description, after a purchase, or leaving empty-handed.
namespace NGameConstants
{
    public enum EShopDialogueType
    {
        Greeting,
        ItemDescription,
        Purchased,
        ExitWithoutBuying
    }
}
