// Which input set InputManager listens to: the menus' or the in-game school map's.
namespace NGameConstants
{
    public enum EInputMode
    {
        Normal,
        InGameSchool
    }
}
