/*
 * Business error for a failed login that keeps the numeric result and the error text given to the
 * two-argument constructor, passing both to the description resource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public class XlLoginFailedException : BusinessException
    {
        public override string ErrorCode => "xl_login_failed";

        public int Result { get; set; }

        public string Error { get; set; }

        public XlLoginFailedException()
        {
        }

        public XlLoginFailedException(int result, string error)
        {
            Result = result;
            Error = error;
        }

        public override FormattableResource CreateResource()
        {
            // The int Result is formatted as text, so 5 becomes "5"; it is 0 if never set.
            return IntegrationLogDescriptionFormattableResource.GetXlLoginFailed(Result.ToString(), Error);
        }
    }
}
