/*
 * Client for the PrintNode HTTP API, using basic authentication with the API key as the user name
 * and an empty password. One method probes the whoami resource to check the key. Another posts a
 * print job that points the service at a document URL.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EasyStorage.Common.Infrastructure.HttpClient;

namespace EasyStorage.Common.Infrastructure.Printing;

public class PrintNodeClient
{
    private const string PrintNodeApiUrl = "https://api.printnode.com";
    
    private readonly IHttpClientService _client;
    
    public PrintNodeClient(HttpClientServiceFactory httpClientServiceFactory, string apiKey)
    {
        _client = httpClientServiceFactory.GetClient(PrintNodeApiUrl).AddHttpBasicAuthentication(apiKey, string.Empty);
    }

    public async Task<bool> CheckIfApiKeyIsValid()
    {
        try
        {
            var request = HttpClientRequest.Create()
                .SetResource("/whoami")
                .SetMethodGet()
                .EnableRetry();

            var response = await _client.Execute<PrintNodeWhoAmIResponseModel>(request);

            // The key counts as valid only if the call succeeds and returns a non-zero account id;
            // any exception is reported as invalid instead of propagating.
            return response.Success && response.ResponseData != null && response.ResponseData.id != 0;
        }
        catch (Exception e)
        {
            return false;
        }
    }
    
    public async Task<HttpResult<long>> PrintDocumentAsync(string printerId, string title, string printUrl, PrintType printType, CancellationToken cancellationToken)
    {
        // A non-numeric printer id throws before any request is sent, since the job body needs an
        // integer id.
        var printerIdParsed = int.TryParse(printerId, out var printerIdInt);

        if (!printerIdParsed)
        {
            throw new Exception($"Invalid printer id: {printerId}");    
        }
        
        // Pdf maps to pdf_uri and every other type, such as Zpl, maps to raw_uri; the content is
        // sent as a URL.
        var request = HttpClientRequest.Create()
            .SetResource("/printjobs")
            .SetMethodPost()
            .AddJsonBody(new
            {
                printerId = printerIdInt,
                title = title,
                contentType = printType == PrintType.Pdf ? "pdf_uri" : "raw_uri",
                content = printUrl,
                source = "EasyStorage"
            });

        return await _client.Execute<long>(request, cancellationToken);
    }
    
    public class PrintNodeWhoAmIResponseModel
    {
        public int id { get; set; }
    }
}
