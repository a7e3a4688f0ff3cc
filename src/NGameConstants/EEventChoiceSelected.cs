// The outcome of an event choice, in the same order as the EEventOptionIndex slots. Parsed from the
// secret-endings file and from epilogue conditions.
namespace NGameConstants
{
    public enum EEventChoiceSelected
    {
        Option1Success,
        Option1Failure,
        Option2Success,
        Option2Failure
    }
}
