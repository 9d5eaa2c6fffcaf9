/*
 * Algorithms for generating pick tasks. Compact is the default pick algorithm of the tenant
 * settings.
 */
namespace EasyStorage.Common.Modules.OperatorTask.OperatorTask;

public enum PickAlgorithmType
{
    Compact = 0
}
