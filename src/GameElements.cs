// The GameElements namespace: EventManager.SceneAdvance.cs imports it and uses nothing from it.
namespace GameElements
{
    /// <summary>Placeholder: nothing of this namespace is used.</summary>
    internal static class Placeholder
    {
    }
}
