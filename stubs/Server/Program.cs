// Stand-in for the app's REST server: every path MstqHttpClient calls (CommonDef.HostUri + CommonDef.Rest*),
// with the bodies the app sends and the shapes it reads. Login issues tokens, calls check them, logout ends
// them; mail and password changes, reset, master data, sync of the account's tests and results, device
// registrations and the notice list. State lives in memory, seeded from seed.json beside the program.
//   dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
// Admin paths for tries by hand (loopback only): POST /_admin/tests/{qr}/status/{n}, GET /_admin/outbox, GET /_admin/devices.
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Moustique.Server;

public static class Program
{
    public static Task Main(string[] args) => StandInServer.Build(args).App.RunAsync();
}

public sealed class StandInServer : IAsyncDisposable
{
    public WebApplication App { get; private init; }
    public State State { get; private init; }
    public string Url => App.Urls.First();

    /// <summary>Starts the server in this process, e.g. on a free port: StartAsync("http://127.0.0.1:0").</summary>
    public static async Task<StandInServer> StartAsync(string url = "http://127.0.0.1:0")
    {
        var server = Build(new[] { "--urls", url });
        await server.App.StartAsync();
        return server;
    }

    public ValueTask DisposeAsync() => App.DisposeAsync();

    public static StandInServer Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Logging.AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);
        var app = builder.Build();
        var s = State.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
        // HostUri ends in '/', so the app asks for //v1/...
        app.Use((c, next) => { c.Request.Path = new PathString(Regex.Replace(c.Request.Path.Value, "/{2,}", "/")); return next(); });
        app.UseRouting();

        app.MapPost("/v1/login", (Login b) => Locked(s, () =>
        {
            if (b.Identifier == null || b.Password == null) return Fail(400);
            var a = s.Accounts.FirstOrDefault(x => string.Equals(x.Email, b.Identifier, StringComparison.OrdinalIgnoreCase) || x.UserId.ToString() == b.Identifier);
            if (a == null || a.Password != b.Password) return Fail(401);
            var token = Guid.NewGuid().ToString("N");
            s.Tokens[token] = a.UserId;
            return Ok(new { token, result = State.OK });
        }));
        app.MapPost("/v1/logout", (HttpContext c) => Locked(s, () => s.Tokens.Remove(Token(c)) ? Ok(new { result = State.OK }) : Fail(401)));
        app.MapGet("/v1/user", (HttpContext c) => Auth(s, c, a => Ok(new { result = State.OK, user = State.User(a) })));
        app.MapPost("/v1/user", (HttpContext c, Mail b) => Auth(s, c, a =>
        {
            if (b.NewEmail == null || !Regex.IsMatch(b.NewEmail, @"\A[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,4}\z") || (b.Email ?? "") != (a.Email ?? "")) return Fail(400);
            if (s.Accounts.Any(x => x != a && string.Equals(x.Email, b.NewEmail, StringComparison.OrdinalIgnoreCase))) return Fail(409);
            a.Email = b.NewEmail;
            return Ok(new { result = State.OK });
        }));
        app.MapPost("/v1/change", (HttpContext c, Password b) => Auth(s, c, a =>
        {
            if (b.CurrentPassword != a.Password) return Fail(403);
            if (b.NewPassword == null || b.NewPassword == a.Password || !Regex.IsMatch(b.NewPassword, @"^(?=.*?\d)(?=.*?[a-zA-Z])[a-zA-Z0-9]{8,}$")) return Fail(400);
            a.Password = b.NewPassword;
            // The session that changed it stays; every other one ends.
            foreach (var t in s.Tokens.Where(x => x.Value == a.UserId && x.Key != Token(c)).ToList()) s.Tokens.Remove(t.Key);
            return Ok(new { result = State.OK });
        }));
        app.MapPost("/v1/reset", (Login b) => Locked(s, () =>
        {
            var a = s.Accounts.FirstOrDefault(x => x.Email != null && string.Equals(x.Email, b.Identifier, StringComparison.OrdinalIgnoreCase));
            if (a == null) return Fail(404);
            a.Password = s.Outbox[a.Email] = "Reset" + Random.Shared.Next(1000, 10000);
            return Ok(new { result = State.OK });
        }));
        app.MapGet("/v1/master", (HttpContext c) => Auth(s, c, a => Ok(s.Master())));
        app.MapGet("/v1/sync", (HttpContext c) => Auth(s, c, a => Ok(s.Sync(a))));
        app.MapPost("/v1/registdevice", (Device b) => Locked(s, () => Regist(s, b, null)));
        app.MapPost("/v1/registuserdevice", (HttpContext c, Device b) => Auth(s, c, a => Regist(s, b, a.UserId)));
        app.MapGet("/v1/infolist", () => Locked(s, () => Ok(new { pushInfo = s.Notices.OrderByDescending(n => n.PushInfoNo) })));

        app.MapPost("/_admin/tests/{qr}/status/{status:int}", (string qr, int status) => Locked(s, () =>
        {
            var t = s.Tests.FirstOrDefault(x => x.QrCode == qr);
            if (t == null) return Fail(404);
            t.TestStatus = status;
            return Ok(t);
        }));
        app.MapGet("/_admin/outbox", () => Locked(s, () => Ok(s.Outbox)));
        app.MapGet("/_admin/devices", () => Locked(s, () => Ok(s.Devices)));
        return new StandInServer { App = app, State = s };
    }

    static IResult Regist(State s, Device b, long? userId)
    {
        if (string.IsNullOrEmpty(b.DeviceToken)) return Fail(400);
        s.Devices[b.DeviceToken] = b with { UserId = userId };
        return Ok(new { result = State.OK });
    }

    static string Token(HttpContext c) => c.Request.Headers["X-Auth-Token"].ToString().Split(',')[0].Trim();

    static IResult Locked(State s, Func<IResult> f) { lock (s) return f(); }

    static IResult Auth(State s, HttpContext c, Func<Account, IResult> f) => Locked(s, () =>
        s.Tokens.TryGetValue(Token(c), out var id) ? f(s.Accounts.First(a => a.UserId == id)) : Fail(401));

    static IResult Ok(object body) => Results.Json(body, State.Json);

    static IResult Fail(int status) => Results.Json(new { result = new { code = status, message = "refused" } }, State.Json, statusCode: status);
}

public record Login(string Identifier, string Password);
public record Mail(string Email, string NewEmail);
public record Password(string CurrentPassword, string NewPassword);
public record Device(int DeviceKind, string DeviceToken, string PlatformInfo, bool ReceiveInfo, bool ReceiveKensaResult, long? UserId);

public class Account { public long UserId; public string Email, Password, LastName, FirstName, Birthday; public int Sex; }
public class Country { public int CountryCode; public string Alpha2, Japanese, English; }
public class Region { public int Id; public string Content; public int Priority; public string Valid; }
public class Item { public string Code, Name, Japanese, English, Unit; public double Low, High; }
/// <summary>A test kind, its category (the app's MstqContentsService.Category gives each kind the same one) and its items by name.</summary>
public class Kind { public int Id; public string Category, Japanese, English; public List<string> Items; }
public class Test { public string QrCode; public long UserId; public int TestKind; public string RequestDate, RecieveDate, TestEndDate; public int TestStatus; public Dictionary<string, double> Results = new(); }
public class Notice { public int PushInfoNo, PushInfoDeviceKind, PushInfoAppNo, PushInfoUserId; public string PushInfoTitle, PushInfoText, PushInfoDate; }

public class State
{
    public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web) { IncludeFields = true };
    public static readonly object OK = new { code = 0, message = "OK" };
    /// <summary>Category → group of the master's kind/item rows (1 blood, 2 biochemistry, 3 tumour markers, 4 lifestyle).</summary>
    static readonly Dictionary<string, int> Groups = new() { ["Infection"] = 1, ["Biochemistry"] = 2, ["Tumor"] = 3, ["LifeStyle"] = 4 };

    public List<Account> Accounts;
    public List<Country> Countries;
    public List<Region> States;
    public List<Item> Items;
    public List<Kind> Kinds;
    public List<Test> Tests;
    public List<Notice> Notices;
    public Dictionary<string, long> Tokens = new();
    public Dictionary<string, Device> Devices = new();
    /// <summary>Mail → temporary password sent by a reset.</summary>
    public Dictionary<string, string> Outbox = new();

    public static State Load(string path) => JsonSerializer.Deserialize<State>(File.ReadAllText(path), Json);

    Item ItemNamed(string name) => Items.First(i => i.Name == name);

    public static object User(Account a) => new { a.UserId, a.Email, a.LastName, a.FirstName, a.Birthday, a.Sex };

    public object Master() => new
    {
        countryItems = Countries,
        state = States,
        testitem = Items.Select((i, n) => new { i.Code, i.Name, i.Japanese, i.English, loadTime = 0, sortNumber = n + 1 }),
        testkind = Kinds.Select(k => new { k.Id, numberOfItem = k.Items.Count, k.Japanese, k.English }),
        testGroupKindItems = Kinds.Where(k => Groups.ContainsKey(k.Category)).SelectMany(k => k.Items.Select((name, n) => new
        {
            group = Groups[k.Category],
            numberOfKind = Kinds.Where(x => x.Category == k.Category).ToList().IndexOf(k) + 1,
            testKindId = k.Id, testKindJapanese = k.Japanese, testKindEnglish = k.English,
            numberOfItem = n + 1, testItemId = ItemNamed(name).Code, testItemJapanese = ItemNamed(name).Japanese, testItemEnglish = ItemNamed(name).English
        }))
    };

    /// <summary>The account's user, tests and the results of its finished tests, graded against each item's range.</summary>
    public object Sync(Account a)
    {
        var tests = Tests.Where(t => t.UserId == a.UserId).ToList();
        return new
        {
            result = OK,
            user = User(a),
            kensa = tests.Select(t => new { t.QrCode, t.TestKind, t.RequestDate, t.RecieveDate, t.TestEndDate, t.TestStatus }),
            kensaResult = tests.Where(t => t.TestStatus == 2).SelectMany(t => t.Results.Select(r => new
            {
                qrCode = t.QrCode, itemCode = ItemNamed(r.Key).Code, resultValue = r.Value,
                standardLow = ItemNamed(r.Key).Low, standardHigh = ItemNamed(r.Key).High, unit = ItemNamed(r.Key).Unit
            }))
        };
    }
}
