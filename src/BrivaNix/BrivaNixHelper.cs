using BrivaNix;
using Newtonsoft.Json;
using BrivaNix.Guild;

namespace BrivaNix
{
    /// <summary>
    /// Holds no members; the using directives only bring the BrivaNix namespaces into scope.
    /// </summary>
    public class BrivaNixHelper
    {
    }
}
