/*
 * Immutable log entry that carries one FormattableResource, set once in the constructor and
 * exposed read-only.
 */
using EasyStorage.Common.Models;

namespace EasyStorage.Integration.Common.Infrastructure.IntegrationLog
{
    public class IntegrationLogModel
    {
        public IntegrationLogModel(FormattableResource formattableResource)
        {
            FormattableResource = formattableResource;
        }

        public FormattableResource FormattableResource { get; }
    }
}
