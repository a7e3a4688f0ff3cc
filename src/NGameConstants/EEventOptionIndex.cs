// The slot of each choice outcome in an event's continuity array, as the events import fills it:
// OPTION1_SUCCESS, OPTION1_FAILURE, OPTION2_SUCCESS, OPTION2_FAILURE. Constants, as they are used as case labels on an int.
namespace NGameConstants
{
    public static class EEventOptionIndex
    {
        public const int Option1_Success = 0;
        public const int Option1_Failure = 1;
        public const int Option2_Success = 2;
        public const int Option2_Failure = 3;
    }
}
