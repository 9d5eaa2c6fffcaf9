/*
 * Deployment stages, numbered from Development at 0 to Production at 4.
 */
namespace EasyStorage.Common.Infrastructure.Environment;

public enum Environment
{
    Development = 0,
    Test = 1,
    Stage = 2,
    ProductionRc = 3,
    Production = 4,
    Staging = 5,
    Priravan = 6
}
