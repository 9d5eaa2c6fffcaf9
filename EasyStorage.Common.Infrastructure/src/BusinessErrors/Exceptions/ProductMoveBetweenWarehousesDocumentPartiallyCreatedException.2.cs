/*
 * Business error for a partly created transfer document. Unlike most errors here it is not sealed,
 * and it can wrap the failure that interrupted creation. Its code and description are constant.
 */
using System;
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public class ProductMoveBetweenWarehousesDocumentPartiallyCreatedException : BusinessException
    {

        public override string ErrorCode => "product_move_between_warehouses_document_partially_created";

        public ProductMoveBetweenWarehousesDocumentPartiallyCreatedException()
        {
        }

        /// <summary>
        /// Passes the cause to the base constructor so that it stays attached to this error.
        /// </summary>
        public ProductMoveBetweenWarehousesDocumentPartiallyCreatedException(Exception innerException) : base(innerException)
        {
        }

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetProductMoveBetweenWarehousesDocumentPartiallyCreated();
        }
    }
}
