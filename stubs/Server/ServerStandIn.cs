// Stand-in for the vendor's API, its sign-in (OAuth token) server, the YouTube Data API and the
// CDN: one local HTTP server on 127.0.0.1, answering from its data file, routed by path alone.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

namespace ValmeRia.Stubs.Server
{
    public static class ServerStandIn
    {
        private const string DataKey = "StandInData";
        private const string UserKey = "StandInUser";

        private static readonly string BaseDirectory = Path.GetDirectoryName(typeof(ServerStandIn).Assembly.Location);

        /// <summary>
        /// The data file beside the server's assembly (data.json). A test that needs other values,
        /// such as a short token lifetime, can copy it, change the copy and pass that to Start; the
        /// file is read again on every request.
        /// </summary>
        public static string DefaultDataFile => Path.Combine(BaseDirectory, "data.json");

        /// <summary>
        /// Starts the server on http://127.0.0.1:port and returns the started app; the caller stops
        /// and disposes it.
        /// </summary>
        public static WebApplication Start(int port, string dataFile = null)
        {
            dataFile = Path.GetFullPath(dataFile ?? DefaultDataFile);

            // The app's own credentials: the sign-in server knows the Android client, the YouTube
            // stand-in the app's key.
            using var secrets = JsonDocument.Parse(File.ReadAllText(Path.Combine(BaseDirectory, "AppSecrets.json")));
            var android = secrets.RootElement.GetProperty("Android");
            var clientId = android.GetProperty("ClientId").GetString();
            var clientSecret = android.GetProperty("Secret").GetString();
            using var keys = JsonDocument.Parse(File.ReadAllText(Path.Combine(BaseDirectory, "CommunityKeys.json")));
            var youTubeKey = keys.RootElement.GetProperty("YoutubeKey").GetString();

            var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions { ContentRootPath = BaseDirectory });
            builder.WebHost.UseKestrelCore();
            builder.Services.AddRoutingCore();
            var app = builder.Build();
            app.Urls.Add($"http://127.0.0.1:{port}");

            // Refresh token -> user name, for the refresh tokens this server has issued.
            var refreshTokens = new ConcurrentDictionary<string, string>();
            app.MapPost("/identity/connect/token", context => IssueTokenAsync(context, dataFile, clientId, clientSecret, refreshTokens));

            var api = app.MapGroup("/api").AddEndpointFilter(async (context, next) =>
            {
                var http = context.HttpContext;
                var data = StandInData.Load(dataFile);
                var header = http.Request.Headers.Authorization.ToString();
                var userName = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
                    ? AccessToken.ReadUserName(data.TokenSigningKey, header.Substring("Bearer ".Length).Trim())
                    : null;
                var user = data.Users.FirstOrDefault(u => u.UserName == userName);
                if (user is null)
                {
                    return Unauthorized(http);
                }

                http.Items[DataKey] = data;
                http.Items[UserKey] = user;
                return await next(context);
            });

            api.MapGet("/dorriria/user-info", (HttpContext context) =>
            {
                var user = CurrentUser(context);
                return user.UserInfo.ValueKind == JsonValueKind.Object ? Results.Json(user.UserInfo) : Results.NotFound();
            });
            ForumRoutes.Map(api);
            KnowledgeBaseRoutes.Map(api);
            YouTubeRoutes.Map(app, dataFile, youTubeKey);

            app.MapGet("/content/whatsnew/whatsnew.html", () => Results.Content(StandInData.Load(dataFile).WhatsNewHtml, "text/html; charset=utf-8"));

            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        internal static StandInData CurrentData(HttpContext context)
        {
            return (StandInData)context.Items[DataKey];
        }

        internal static StandInUser CurrentUser(HttpContext context)
        {
            return (StandInUser)context.Items[UserKey];
        }

        internal static IResult Unauthorized(HttpContext context)
        {
            context.Response.Headers.WWWAuthenticate = "Bearer";
            return Results.Unauthorized();
        }

        /// <summary>
        /// The page number from the query (1 when absent); false when it is not a number from 1 up.
        /// </summary>
        internal static bool TryReadPage(HttpContext context, out int page)
        {
            var text = context.Request.Query["page"].ToString();
            if (text.Length == 0)
            {
                page = 1;
                return true;
            }

            return int.TryParse(text, out page) && page >= 1;
        }

        internal static object Link(string href, string rel)
        {
            return new { href, rel };
        }

        /// <summary>
        /// A page's links: the given ones, then Next while items remain after this page.
        /// </summary>
        internal static List<object> PageLinks(string path, int page, int pageSize, int total, params object[] links)
        {
            var result = new List<object>(links);
            if (page * pageSize < total)
            {
                result.Add(Link($"{path}?page={page + 1}", "Next"));
            }

            return result;
        }

        private static async Task IssueTokenAsync(
            HttpContext context,
            string dataFile,
            string clientId,
            string clientSecret,
            ConcurrentDictionary<string, string> refreshTokens)
        {
            if (!context.Request.HasFormContentType)
            {
                await TokenErrorAsync(context, "invalid_request");
                return;
            }

            var form = await context.Request.ReadFormAsync();
            if (form["client_id"] != clientId || form["client_secret"] != clientSecret)
            {
                await TokenErrorAsync(context, "invalid_client");
                return;
            }

            var data = StandInData.Load(dataFile);
            StandInUser user;
            switch (form["grant_type"].ToString())
            {
                case "password":
                    user = data.Users.FirstOrDefault(u => u.UserName == form["username"] && u.Password == form["password"]);
                    break;
                case "refresh_token":
                    user = refreshTokens.TryGetValue(form["refresh_token"].ToString(), out var userName)
                        ? data.Users.FirstOrDefault(u => u.UserName == userName)
                        : null;
                    break;
                default:
                    await TokenErrorAsync(context, "unsupported_grant_type");
                    return;
            }

            if (user is null)
            {
                await TokenErrorAsync(context, "invalid_grant");
                return;
            }

            var refreshToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
            refreshTokens[refreshToken] = user.UserName;
            var expires = DateTimeOffset.UtcNow.AddSeconds(data.TokenLifetimeSeconds);
            await context.Response.WriteAsJsonAsync(new Dictionary<string, object>
            {
                ["access_token"] = AccessToken.Create(data.TokenSigningKey, user.UserName, user.UserType, expires),
                ["refresh_token"] = refreshToken,
                ["expires_in"] = data.TokenLifetimeSeconds,
                ["token_type"] = "Bearer"
            });
        }

        private static async Task TokenErrorAsync(HttpContext context, string error)
        {
            context.Response.StatusCode = StatusCodes.Status400BadRequest;
            await context.Response.WriteAsJsonAsync(new Dictionary<string, object> { ["error"] = error });
        }
    }
}
