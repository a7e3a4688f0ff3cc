// The four player colours. The numbers are the player order: the standard-event import expects Blue, Green,
// Red, Yellow in that order, and online messages send a colour as its int.
namespace NGameConstants
{
    public enum EPlayerColor
    {
        Blue,
        Green,
        Red,
        Yellow
    }
}
