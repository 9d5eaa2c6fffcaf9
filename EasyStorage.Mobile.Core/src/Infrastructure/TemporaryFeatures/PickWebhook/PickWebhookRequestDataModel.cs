/*
 * Request body for a pick webhook with order id, SKU, quantity and printer id; JsonPropertyName
 * pins each JSON key to the casing shown, whatever the serializer's naming policy.
 */
using System.Text.Json.Serialization;

namespace EasyStorage.Mobile.Core.Infrastructure.TemporaryFeatures.PickWebhook;

public class PickWebhookRequestDataModel
{
    [JsonPropertyName("OrderId")]
    public string OrderId { get; set; }

    [JsonPropertyName("SKU")]
    public string SKU { get; set; }
    
    [JsonPropertyName("Quantity")]
    public int Quantity { get; set; }

    [JsonPropertyName("PrinterId")]
    public string PrinterId { get; set; }
}
