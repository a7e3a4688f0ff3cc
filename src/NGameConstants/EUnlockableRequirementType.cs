// The kind of an unlockable's requirement, parsed from the unlockables file's >REQUIREMENT.
namespace NGameConstants
{
    public enum EUnlockableRequirementType
    {
        EventsSeen,
        EventsSeenWithNpc,
        SecretEndingsCount,
        BuyShopItems,
        SecretEndingWithNpc,
        SuccessEndingWithNpc,
        SuccessOrSecretEndingWithNpc
    }
}
