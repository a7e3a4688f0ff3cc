// The result of registering an online player with GeneralManager.
namespace NGameConstants
{
    public enum EInitOnlinePlayerOutcome
    {
        PlayerInitCorrect,
        ReadyToStartGame,
        ErrorWithPlayers
    }
}
