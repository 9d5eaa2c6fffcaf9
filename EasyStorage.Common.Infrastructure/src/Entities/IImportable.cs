/*
 * Records the source reference and source type of an imported entity, such as
 * ApiConsts.ImportSourceType.
 */
namespace EasyStorage.Common.Infrastructure.Entities;

public interface IImportable
{
    public string ImportSourceReference { get; set; }
    public string ImportSourceType { get; set; }
}
