// The school locations a player can visit; None means no location (or any, for an event). Parsed from the
// events file's >LOCATION value and sent online as an int.
namespace NGameConstants
{
    public enum ESchoolLocation
    {
        None,
        Class,
        Gym,
        Outdoors,
        Auditorium,
        Bathrooms,
        Library
    }
}
