// The NLocalizationConstants namespace: EventManagerEditor_Helper.cs imports it and uses nothing from it.
namespace NLocalizationConstants
{
    /// <summary>Placeholder: nothing of this namespace is used.</summary>
    internal static class Placeholder
    {
    }
}
