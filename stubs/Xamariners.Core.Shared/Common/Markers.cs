// Stand-in for Xamariners.Core.Shared: marker types that keep namespaces the app imports, but uses
// nothing from, present in the compiled assembly.
namespace Xamariners.Core.Shared.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xamariners.Core.Shared.Common.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xamariners.Core.Shared.Infrastructure.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}
