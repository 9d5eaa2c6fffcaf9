/*
 * Runs the common HTTP client against an HttpListener on a free loopback port and checks routing,
 * reading an answer, business errors and retries. Each test first starts Answer with a fixed
 * status and body. The listener records the path of every request it receives in _paths, which the
 * assertions then read. The client comes from the factory in the common container, with the
 * listener's address as its base.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.HttpClient;
using EasyStorage.Tests.Common.Modules.Sample;

namespace EasyStorage.Tests.Common
{
    public class HttpClientServiceTests : IDisposable
    {
        private readonly HttpListener _listener = new();
        private readonly List<string> _paths = [];
        private readonly IHttpClientService _client;

        public HttpClientServiceTests()
        {
            // Port 0 makes the system pick a free port, and stopping the probe frees that port for
            // the HttpListener, whose prefix needs an explicit port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            _client = ContainerBuilderTests.BuildCommonContainer().Get<HttpClientServiceFactory>().GetClient($"http://127.0.0.1:{port}/");
        }

        /// <summary>
        /// Serves every request with the same answer until the listener closes. The loop runs in
        /// the background without being awaited, which is why _paths is locked when it adds to it.
        /// </summary>
        private void Answer(int statusCode, string body) => Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                lock (_paths) _paths.Add(context.Request.Url!.AbsolutePath);
                context.Response.StatusCode = statusCode;
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(body));
                context.Response.Close();
            }
        });

        [Fact]
        public async Task An_api_request_is_posted_to_its_route_and_its_answer_read()
        {
            Answer(200, """{"success":true,"responseData":{"name":"Shelf A"}}""");

            var result = await _client.Execute(new GetSampleRequest());

            Assert.True(result.Success);
            Assert.Equal("Shelf A", result.ResponseData.Name);
            // The expected route is the part of the request's namespace after Modules, followed by
            // its class name.
            Assert.Equal(["/Sample/GetSampleRequest"], _paths);
        }

        [Fact]
        public async Task A_business_error_in_the_answer_comes_back_as_its_exception()
        {
            // The errors object keys each error by its code, and the value holds the exception's
            // properties in camel case.
            Answer(200, """{"success":false,"errors":{"global.external_integration_document_not_found":{"documentId":4711}}}""");

            var result = await _client.Execute(new GetSampleRequest());

            Assert.False(result.Success);
            Assert.Equal(4711, Assert.IsType<ExternalIntegrationDocumentNotFoundException>(Assert.Single(result.Errors)).DocumentId);
        }

        [Fact]
        public async Task A_failing_request_is_retried_three_times_only_when_retry_is_enabled()
        {
            Answer(500, "{}");

            var retried = await _client.Execute<object>(_client.CreateRequest().SetResource("/ping").SetMethodGet().EnableRetry());
            var attemptsWithRetry = _paths.Count;
            var single = await _client.Execute<object>(_client.CreateRequest().SetResource("/ping").SetMethodGet());

            Assert.False(retried.Success);
            Assert.False(single.Success);
            // With retry on there are 4 attempts, the first plus three retries; the call without
            // retry adds one more, for 5 paths in all.
            Assert.Equal(4, attemptsWithRetry);
            Assert.Equal(5, _paths.Count);
        }

        public void Dispose() => _listener.Close();
    }
}

namespace EasyStorage.Tests.Common.Modules.Sample
{
    public class GetSampleRequest : EasyStorageApiRequest<GetSampleResponse>
    {
    }

    public class GetSampleResponse
    {
        public string Name { get; set; } = "";
    }
}
