/*
 * Entity with a typed primary key and an IsTransient check.
 */
namespace EasyStorage.Common.Infrastructure.Entities;

public interface IEntity<TPrimaryKey> : IEntity
{
    TPrimaryKey Id { get; set; }

    bool IsTransient();
}

public interface IEntity
{
}
