/*
 * Maps error codes to concrete BusinessException and RequestException types, so the converters can
 * recreate an exception from the code in a JSON key. Each map is built on first lookup by scanning
 * the base type's assembly, instantiating every concrete subclass and reading its ErrorCode.
 */
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;

namespace EasyStorage.Common.Infrastructure.Json.ExceptionsConverters
{
    public static class ExceptionTypeRegistry
    {
        /// <summary>
        /// Lazy builds each map only once. An exception thrown during the build is cached and
        /// rethrown on every later lookup.
        /// </summary>
        private static readonly Lazy<IReadOnlyDictionary<string, Type>> BusinessExceptionTypesByErrorCode =
            new(() => BuildErrorCodeMap<BusinessException>(e => e.ErrorCode));

        private static readonly Lazy<IReadOnlyDictionary<string, Type>> RequestExceptionTypesByErrorCode =
            new(() => BuildErrorCodeMap<RequestException>(e => e.ErrorCode));

        public static Type? FindBusinessExceptionType(string errorCode)
            => BusinessExceptionTypesByErrorCode.Value.GetValueOrDefault(errorCode);

        public static Type? FindRequestExceptionType(string errorCode)
            => RequestExceptionTypesByErrorCode.Value.GetValueOrDefault(errorCode);

        private static Dictionary<string, Type> BuildErrorCodeMap<TBaseException>(Func<TBaseException, string> getErrorCode)
            where TBaseException : Exception
        {
            Dictionary<string, Type> map = new(StringComparer.Ordinal);

            var concreteTypes = typeof(TBaseException).Assembly
                .GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && typeof(TBaseException).IsAssignableFrom(t));

            foreach (Type type in concreteTypes)
            {
                // Every subclass needs a public parameterless constructor, and map.Add throws if
                // two types report the same code.
                var instance = (TBaseException)Activator.CreateInstance(type)!;
                map.Add(getErrorCode(instance), type);
            }

            return map;
        }
    }
}
