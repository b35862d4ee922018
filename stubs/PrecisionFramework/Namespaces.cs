// The namespaces of PrecisionFramework (the UI framework) and CSVFramework that the scripts name
// in their usings but whose types nothing calls.
namespace CSVFramework
{
}

namespace PrecisionFramework.UI.Overlays
{
}

namespace PrecisionFramework.Utils
{
}
