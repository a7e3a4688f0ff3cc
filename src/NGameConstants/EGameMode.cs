// The game modes. MultiRegular (0) is the default; the mode is saved in PlayerPrefs by name.
namespace NGameConstants
{
    public enum EGameMode
    {
        MultiRegular,
        MultiShort,
        SingleRegular,
        SingleShort
    }
}
