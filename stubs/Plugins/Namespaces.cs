// Stand-in for plug-in namespaces that game files import but use nothing from: UI2DToolkit, TortaZaTools, CosmicUNET.
// Each holds one internal placeholder so that the namespace exists and the `using` directives compile.

namespace UI2DToolkit
{
    /// <summary>Placeholder: nothing of this namespace is used.</summary>
    internal static class Placeholder
    {
    }
}

namespace TortaZaTools
{
    /// <summary>Placeholder: nothing of this namespace is used.</summary>
    internal static class Placeholder
    {
    }
}

namespace CosmicUNET
{
    /// <summary>Placeholder: nothing of this namespace is used.</summary>
    internal static class Placeholder
    {
    }
}
