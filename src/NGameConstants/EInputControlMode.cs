// Whether the local players share one controller or each uses their own.
namespace NGameConstants
{
    public enum EInputControlMode
    {
        Share,
        Each
    }
}
