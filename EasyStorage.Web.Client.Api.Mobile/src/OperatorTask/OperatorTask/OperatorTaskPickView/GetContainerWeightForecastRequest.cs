/*
 * Request for a weight forecast for a container, given a product and an integer amount; the
 * constructor fixes all three values.
 */
using System;
using EasyStorage.Common.Infrastructure.Api;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTask.OperatorTaskPickView
{
    public class GetContainerWeightForecastRequest : EasyStorageApiRequest<GetContainerWeightForecastResponse>
    {
        public Guid ContainerId { get; }
        
        public Guid ProductId { get; }

        public int Amount { get; }

        public GetContainerWeightForecastRequest(Guid containerId, Guid productId, int amount)
        {
            ContainerId = containerId;
            ProductId = productId;
            Amount = amount;
        }
    }
}
