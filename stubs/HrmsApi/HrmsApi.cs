// Stand-in for the HRMS API server: signs in the users of users.json, rotates their tokens and
// records their punches. It holds no logic of the app.
using System.Collections.Concurrent;
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

public static class HrmsApi
{
    public static void Main(string[] args) => Create(args).Run();

    // Listens where --urls says.
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();
        var users = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "users.json")))!.AsArray();
        // The refresh tokens still valid, each with its user; a refresh replaces the one it used.
        var refreshTokens = new ConcurrentDictionary<string, JsonNode>();

        (string AccessToken, string RefreshToken) Issue(JsonNode user)
        {
            var refreshToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
            refreshTokens[refreshToken] = user;
            return (Convert.ToHexString(RandomNumberGenerator.GetBytes(32)), refreshToken);
        }

        app.MapPost("api/Login/login", (Credentials credentials) =>
        {
            var user = users.FirstOrDefault(u => (string?)u!["UserName"] == credentials.UserName && (string?)u!["Password"] == credentials.Password);
            if (user == null)
                return Results.Unauthorized();
            var employee = user.DeepClone().AsObject();
            employee.Remove("Password");
            (employee["Token"], employee["RefreshToken"]) = Issue(user);
            return Results.Json(new JsonArray(employee));
        });

        app.MapPost("api/Login/refresh-token", (RefreshRequest request) =>
        {
            if (request.RefreshToken == null || !refreshTokens.TryRemove(request.RefreshToken, out var user))
                return Results.Unauthorized();
            var (accessToken, refreshToken) = Issue(user);
            return Results.Json(new { accessToken, refreshToken });
        });

        // A punch is taken when the employee, company and branch agree with a user, the photo has bytes
        // and the position is two numbers in invariant culture.
        foreach (var kind in new[] { "punchin", "punchout" })
            app.MapPost(kind, async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                var photo = form.Files["photo"];
                if (photo == null || photo.Length == 0 || !users.Any(u => (string?)u!["EmpCode"] == form["EmpCode"]
                        && u["CompanyID"]!.ToString() == form["CompanyID"] && u["BranchID"]!.ToString() == form["BranchID"])
                        || !double.TryParse(form["Latitude"], NumberStyles.Float, CultureInfo.InvariantCulture, out _)
                        || !double.TryParse(form["Longitude"], NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                    return Results.BadRequest();
                Console.WriteLine($"{kind} {form["EmpCode"]} at {DateTime.Now:yyyy-MM-dd HH:mm:ss} from {form["Latitude"]},{form["Longitude"]}");
                return Results.Ok();
            });

        return app;
    }

    record Credentials(string? UserName, string? Password);

    record RefreshRequest(string? RefreshToken);
}
