// The icon of each turn in the turn roadmap shown in game.
namespace NGameConstants
{
    public enum ETurnRoadmapType
    {
        SchoolMorning,
        CafeteriaNoon,
        SchoolEvening,
        WeekendNight,
        Prom
    }
}
