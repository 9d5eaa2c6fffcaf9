/*
 * Algorithms for generating replenishment tasks. Quick is the default of the tenant settings.
 */
namespace EasyStorage.Common.Modules.OperatorTask.OperatorTask;

public enum ReplenishAlgorithmType
{
    Quick = 0
}
