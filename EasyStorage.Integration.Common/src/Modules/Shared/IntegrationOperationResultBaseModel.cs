/*
 * Base for operation results; each result gets its own empty IntegrationInfoLogs list, so callers
 * can add entries without a null check.
 */
using EasyStorage.Integration.Common.Infrastructure.IntegrationLog;
using System.Collections.Generic;

namespace EasyStorage.Integration.Common.Modules.Shared
{
    public abstract class IntegrationOperationResultBaseModel
    {
        public List<IntegrationLogModel> IntegrationInfoLogs { get; set; } = new();
    }
}
