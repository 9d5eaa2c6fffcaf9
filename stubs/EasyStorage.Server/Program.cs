// Stand-in of the EasyStorage web server for the desktop driver: not the real server. It answers
// the two integration routes the driver posts to from its own settings file (server.settings.json,
// or the file given with --settings), serves the versions on offer as zips of folders, and is the
// JSON-RPC caller on the driver's two WebSockets. The /driver routes forward a call to the driver
// connected for an integration and return the driver's answer. The mobile app's API is in MobileApi,
// its notification hub in MobileNotificationHub; its update check is answered here with the driver's.
using System.IO.Compression;
using System.Net.WebSockets;
using System.Text.Json;
using EasyStorage.Common.Infrastructure.Application;
using EasyStorage.Common.Infrastructure.AppVersion;
using EasyStorage.Common.Infrastructure.Update;
using EasyStorage.Integration.Desktop.Driver.Messages.Messages;
using EasyStorage.Integration.Desktop.Driver.Messages.ServerContact;
using EasyStorage.Server;
using Newtonsoft.Json;
using StreamJsonRpc;

var builder = WebApplication.CreateBuilder(args);
var settingsPath = Path.GetFullPath(builder.Configuration["settings"] ?? Path.Combine(AppContext.BaseDirectory, "server.settings.json"));
builder.Configuration.AddJsonFile(settingsPath, optional: false);
var settings = builder.Configuration.Get<ServerSettings>()!;
var settingsDirectory = Path.GetDirectoryName(settingsPath)!;

builder.Services.AddSignalR();
builder.Services.AddSingleton(MobileData.Load(Path.GetFullPath(builder.Configuration["mobile-data"] ?? Path.Combine(AppContext.BaseDirectory, "mobile.data.json"))));
var app = builder.Build();
app.UseWebSockets();
app.MapHub<MobileNotificationHub>("/mobile-notification-hub");
app.MapMobileApi();

var webAppConnections = new IntegrationDriverConnections();
var adminAppConnections = new IntegrationDriverConnections();

object Success(object responseData) => new { success = true, responseData };
string BaseUrl(HttpContext context) => $"{context.Request.Scheme}://{context.Request.Host}";

app.MapPost("/api/integration/v1/Integration/Integration/GetIntegrationSettingsRequest", async (HttpContext context) =>
{
    var request = await JsonDocument.ParseAsync(context.Request.Body);
    var integrationIds = request.RootElement.GetProperty("integrationIds").EnumerateArray().Select(i => i.GetGuid()).ToHashSet();

    return Results.Json(Success(new
    {
        webAppApiRoute = settings.WebAppApiRoute,
        webAdminUrl = string.IsNullOrEmpty(settings.WebAdminUrl) ? BaseUrl(context) : settings.WebAdminUrl,
        adminAppApiRoute = settings.AdminAppApiRoute,
        tenant = settings.Tenant,
        appUpdate = new { checkUpdateEveryNumberOfSeconds = settings.CheckUpdateEveryNumberOfSeconds },
        integrations = settings.Integrations.Where(i => integrationIds.Contains(i.Id))
    }));
});

// A version is on offer for an application type when its informational version differs from the
// caller's (or the caller has none). The driver names its type; the mobile app is MobileAndroid.
app.MapPost("/api/integration/v1/Shared/Update/GetLatestVersionRequest", async (HttpContext context) =>
{
    var request = await JsonDocument.ParseAsync(context.Request.Body);
    return LatestVersion(context, request.RootElement.GetProperty("applicationType").GetInt32(), request);
});
app.MapPost("/api/mobile/v1/Shared/Update/GetLatestVersionRequest", async (HttpContext context) =>
{
    var request = await JsonDocument.ParseAsync(context.Request.Body);
    return LatestVersion(context, (int)ApplicationType.MobileAndroid, request);
});

IResult LatestVersion(HttpContext context, int applicationType, JsonDocument request)
{
    var currentVersion = request.RootElement.TryGetProperty("currentVersion", out var version) && version.ValueKind == JsonValueKind.Object
        && version.TryGetProperty("informationalVersion", out var informationalVersion) ? informationalVersion.GetString() : null;

    var offered = settings.Versions.FirstOrDefault(v => v.ApplicationType == applicationType && v.AppVersion.InformationalVersion != currentVersion);
    var versionToUpdate = offered is null ? null : new VersionToUpdateModel
    {
        LatestVersionMetadata = new LatestVersionMetadataModel { FileName = $"{applicationType}-{offered.AppVersion.ShortVersion}.zip", AppVersion = offered.AppVersion },
        LatestVersionUrl = $"{BaseUrl(context)}/updates/{applicationType}"
    };

    return Results.Json(Success(new { versionToUpdate }));
}

app.MapGet("/updates/{applicationType:int}", (int applicationType) =>
{
    var offered = settings.Versions.FirstOrDefault(v => v.ApplicationType == applicationType);
    if (offered is null) return Results.NotFound();

    var zip = new MemoryStream();
    ZipFile.CreateFromDirectory(Path.Combine(settingsDirectory, offered.Folder), zip);
    zip.Position = 0;
    return Results.File(zip, "application/x-zip-compressed");
});

app.Map(settings.WebAppApiRoute, context => AcceptDriver(context, webAppConnections));
app.Map(settings.AdminAppApiRoute, context => AcceptDriver(context, adminAppConnections));

// The driver serializes its RPC messages with Newtonsoft and reads them without type names (its
// messages are concrete types); the forwarding routes use Newtonsoft for the bodies they take and
// the answers they give.
app.MapPost("/driver/{integrationId:guid}/ProcessMessage", async (Guid integrationId, HttpContext context) =>
{
    var request = JsonConvert.DeserializeObject<WorkerRequestMessage>(await new StreamReader(context.Request.Body).ReadToEndAsync())!;
    request.IntegrationId = integrationId;
    return await Forward(integrationId, client => client.ProcessMessage(request));
});
app.MapPost("/driver/{integrationId:guid}/GetClientDetails", (Guid integrationId) =>
    Forward(integrationId, client => client.GetClientDetails()));
app.MapPost("/driver/{integrationId:guid}/DisableIntegration", (Guid integrationId) =>
    Forward(integrationId, client => client.DisableIntegration(new DisableIntegrationRequestMessage { IntegrationId = integrationId })));

app.Run();

async Task<IResult> Forward<T>(Guid integrationId, Func<IIntegrationDriverClientContract, Task<T>> call)
{
    if (webAppConnections.Get(integrationId) is not { } connection) return Results.NotFound($"No driver connected for {integrationId}");

    var answer = await call((IIntegrationDriverClientContract)connection.IntegrationClient);
    return Results.Text(answer as string ?? JsonConvert.SerializeObject(answer), "application/json");
}

async Task AcceptDriver(HttpContext context, IntegrationDriverConnections connections)
{
    if (!context.WebSockets.IsWebSocketRequest)
    {
        context.Response.StatusCode = StatusCodes.Status400BadRequest;
        return;
    }

    using var webSocket = await context.WebSockets.AcceptWebSocketAsync();
    var formatter = new JsonMessageFormatter();
    formatter.JsonSerializer.TypeNameHandling = TypeNameHandling.Auto;
    using var jsonRpc = new JsonRpc(new WebSocketMessageHandler(webSocket, formatter));
    var client = jsonRpc.Attach<IIntegrationDriverClientContract>();
    jsonRpc.StartListening();

    var clientDetails = await client.GetClientDetails();
    var connection = new IntegrationConnection
    {
        IntegrationClient = client,
        IntegrationClientType = typeof(IIntegrationDriverClientContract),
        Connection = jsonRpc,
        ClientDetails = clientDetails
    };
    foreach (var integration in clientDetails.Integrations)
    {
        connections.SetIntegrationDriverClientService(integration.Id, connection);
    }

    try
    {
        await jsonRpc.Completion;
    }
    catch (Exception e) when (e is ConnectionLostException or WebSocketException)
    {
    }
    finally
    {
        foreach (var integration in clientDetails.Integrations)
        {
            connections.RemoveIntegrationDriverClientService(integration.Id, jsonRpc);
        }
    }
}
