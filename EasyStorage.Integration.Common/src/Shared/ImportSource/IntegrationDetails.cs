/*
 * Describes where import data came from, using a reference and a type that are fixed at
 * construction.
 */
using EasyStorage.Common.Infrastructure.Extensions;

namespace EasyStorage.Integration.Common.Shared.ImportSource
{
    /// <summary>
    /// Source of the import data.
    /// </summary>
    public class IntegrationDetails
    {
        public IntegrationDetails(
            string reference,
            string type
        )
        {
            Reference = reference;
            Type = type;
        }

        public string Reference { get; }
        public string Type { get; }

        /// <summary>
        /// Builds an array with Type first and Reference second, then joins it with a single space
        /// through the JoinByIfNotNull extension.
        /// </summary>
        public string FullName => new string[] { Type, Reference }.JoinByIfNotNull(" ");
    }
}
