/*
 * Business error for a failed logout that keeps the numeric result and the error text given to the
 * two-argument constructor, passing both to the description resource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public class XlLogoutFailedException : BusinessException
    {
        public override string ErrorCode => "xl_logout_failed";

        public int Result { get; set; }

        public string Error { get; set; }

        public XlLogoutFailedException()
        {
        }

        public XlLogoutFailedException(int result, string error)
        {
            Result = result;
            Error = error;
        }

        public override FormattableResource CreateResource()
        {
            // The int Result is formatted as text, so 7 becomes "7"; it is 0 if never set.
            return IntegrationLogDescriptionFormattableResource.GetXlLogoutFailed(Result.ToString(), Error);
        }
    }
}
