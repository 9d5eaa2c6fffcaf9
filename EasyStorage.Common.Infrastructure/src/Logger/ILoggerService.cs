/*
 * A logger whose events carry the category of TContext.
 */
namespace EasyStorage.Common.Infrastructure.Logger;

public interface ILoggerService<TContext> : ILoggerServiceBase
{
}
