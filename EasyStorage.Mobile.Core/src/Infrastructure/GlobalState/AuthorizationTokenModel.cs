/*
 * Holds the logged-in user's identity, token and role names. The role checks are exact,
 * case-sensitive list matches, and a null role list counts as having no roles.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EasyStorage.Mobile.Core.Infrastructure.GlobalState
{
    public class AuthorizationTokenModel
    {
        public Guid Id { get; set; }

        public string? UserName { get; set; }

        public string? Email { get; set; }

        public string? Token { get; set; }

        public List<string> Roles { get; set; }

        /// <summary>
        /// Any non-whitespace token counts as valid. The token's content and expiry are not
        /// checked.
        /// </summary>
        public bool IsValid => !string.IsNullOrWhiteSpace(Token);

        public bool IsAdmin()
        {
            return Roles?.Contains("Administrator") == true;
        }

        public bool IsOperatorMaster()
        {
            return Roles?.Contains("OperatorMaster") == true;
        }

        public bool IsOperatorBeginner()
        {
            return Roles?.Contains("OperatorBeginner") == true;
        }

        /// <summary>
        /// True for any of three role names, so beginners and masters also count as operators.
        /// </summary>
        public bool IsOpertator()
        {
            return Roles?.Contains("Operator") == true ||
                   Roles?.Contains("OperatorBeginner") == true ||
                   Roles?.Contains("OperatorMaster") == true;
        }
    }
}
