/*
 * Audit contracts for creation, modification and deletion, each storing the acting user's Guid. A
 * generic variant of each adds a navigation to that user, which must be an entity keyed by Guid.
 * Deletion auditing builds on soft delete through IHasDeletionTime.
 */
namespace EasyStorage.Common.Infrastructure.Entities;

public interface ICreationAudited : IHasCreationTime
{
    Guid? CreatorUserId { get; set; }
}

public interface ICreationAudited<TUser> : ICreationAudited, IHasCreationTime
    where TUser : IEntity<Guid>
{
    TUser CreatorUser { get; set; }
}

public interface IModificationAudited : IHasModificationTime
{
    Guid? LastModifierUserId { get; set; }
}

public interface IModificationAudited<TUser> : IModificationAudited, IHasModificationTime
    where TUser : IEntity<Guid>
{
    TUser LastModifierUser { get; set; }
}


public interface IDeletionAudited : IHasDeletionTime
{
    Guid? DeleterUserId { get; set; }
}

public interface IDeletionAudited<TUser> : IDeletionAudited, IHasDeletionTime
    where TUser : IEntity<Guid>
{
    TUser DeleterUser { get; set; }
}
