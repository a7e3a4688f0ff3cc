// The kind of a global turn in a game mode's turn roadmap. Roadmaps hold only School and Cafeteria turns;
// Interaction, Location and Free are the other names the code gives a School turn.
namespace NGameConstants
{
    public enum ETurnType
    {
        School,
        Cafeteria,
        Interaction = School,
        Location = School,
        Free = School
    }
}
