// OperatorServer: a STAND-IN for the utility company's server, NOT the real one. It serves only the
// endpoints that the Operator app's jobs call (UrlBuilder / CachingDataProvider / SyncService /
// RequestService), keeps its state in memory, starts from seed.json and computes every answer from
// that state and from what the app posted. One console line per request.
//
//   dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--seed path/to/seed.json]
// Without --seed it reads seed.json copied beside the built dll; a relative --seed path is taken from
// the directory dotnet run was started in (RunWorkingDirectory in the csproj).
//
// Bodies are JSON with C# property names (the app uses Newtonsoft defaults); reading is
// case-insensitive and ignores the Content-Type. Paths are case-insensitive.
//
// Login (MVC-style form login with a cookie):
//   GET  /Account/LogOn   -> 200 HTML page with <input name="__RequestVerificationToken" type="hidden" value="..." />
//   POST /Account/LogOn   form: Login, Password, RememberMe, __RequestVerificationToken, CaptchaToken (not checked)
//     success: 302 Found, Location = ReturnUrl or "/", Set-Cookie: .ASPXAUTH=<session> (HttpOnly, path /)
//     wrong login/password: 200 with the login page again (a fresh token input and
//       <div class="validation-summary-errors">...), no .ASPXAUTH cookie
//     token missing or not issued by GET LogOn: 400 (plain text), as MVC's anti-forgery check does
//   A client can tell success by the 302 / the .ASPXAUTH cookie in its container, or, if it follows
//   redirects, by landing on "/" (200, no token input) rather than on /Account/LogOn.
//   GET  /Account/LogOff  -> clears the session and the cookie, 302 to /Account/LogOn
//   GET  /                -> 200 small HTML home page (the redirect target after login)
// Any other path without a valid session: 302 to /Account/LogOn?ReturnUrl=<path>, or 401 when the
// request has X-Requested-With: XMLHttpRequest.
//
// Data (see State.cs): GET ServiceTask/ServerInfo, GET ServiceTask/GetData,
//   POST ServiceTask/LoadServiceTaskDetailIds (JSON int[]), POST ServiceTask/Post (MeterSendDto),
//   POST ServiceTask/PostMount (MeterMountSendDto), POST ServiceTask/SaveDocument (multipart:
//   TaskDetailId, Comment, FileName, Document), POST ServiceTask/PostDetailState (MeterStatusSendDto),
//   POST ServiceTask/PostRequestCurrentStatus ({Id, MeterStatus}), GET ServiceTask/GetRequestCurrentStatus
//   ?serviceTaskDetailId=N, GET ServiceTask/GetMeterCurrentData?serviceTaskDetailId=N, GET Account/MetersList.
//   POSTs answer JsonOperationResult {Result 0 ok / 1 error / 2 warning}; a GET for an unknown
//   serviceTaskDetailId answers 404 with a JsonOperationResult error.
//
// Current-data register ids (seed "Registers"; the app's resource PowerGridParameters must name them):
//   121 U avg, 131/132/133 U phases; 123 I avg, 141/142/143 I phases; 89 angle U-I avg, 151/152/153
//   phases; 101 P, 102-104; 105 Q, 106-108; 109 S, 110-112; 125 frequency.
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using OperatorServer;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
builder.Logging.AddSimpleConsole(o => o.SingleLine = true);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.Logging.AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);

var json = new JsonSerializerOptions
{
    PropertyNamingPolicy = null,
    PropertyNameCaseInsensitive = true,
    NumberHandling = JsonNumberHandling.AllowReadingFromString,
    ReadCommentHandling = JsonCommentHandling.Skip,
    AllowTrailingCommas = true,
    Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
};

var seedPath = builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedPath), json);
var state = new ServerState(seed);
Console.WriteLine($"OperatorServer (stand-in, not the real server): seed {Path.GetFullPath(seedPath)}: " +
                  $"{seed.Operators.Count} operators, {state.Details.Count} task details");

var app = builder.Build();
const string AuthCookie = ".ASPXAUTH";

// One line per request, with what the handler stored (ctx.Items["note"]).
app.Use(async (ctx, next) =>
{
    await next();
    var who = ctx.Items["op"] is OperatorAccount op ? op.Login : "-";
    Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {ctx.Request.Method} {ctx.Request.Path}{ctx.Request.QueryString} -> {ctx.Response.StatusCode} [{who}] {ctx.Items["note"]}");
});

// Session check for everything but the login pages.
app.Use(async (ctx, next) =>
{
    var path = ctx.Request.Path.Value ?? "/";
    if (path.Equals("/Account/LogOn", StringComparison.OrdinalIgnoreCase) || path.Equals("/Account/LogOff", StringComparison.OrdinalIgnoreCase))
    {
        await next();
        return;
    }
    OperatorAccount op = null;
    if (ctx.Request.Cookies.TryGetValue(AuthCookie, out var sid))
        lock (state) state.Sessions.TryGetValue(sid, out op);
    if (op == null)
    {
        ctx.Items["note"] = "not logged in";
        if (ctx.Request.Headers["X-Requested-With"] == "XMLHttpRequest")
            ctx.Response.StatusCode = 401;
        else
            ctx.Response.Redirect("/Account/LogOn?ReturnUrl=" + Uri.EscapeDataString(path + ctx.Request.QueryString));
        return;
    }
    ctx.Items["op"] = op;
    await next();
});

OperatorAccount Op(HttpContext ctx) => (OperatorAccount)ctx.Items["op"];
void Note(HttpContext ctx, string note) => ctx.Items["note"] = note;
IResult Json(object value, int status = 200) => Results.Json(value, json, "application/json; charset=utf-8", status);

async Task<T> Body<T>(HttpContext ctx) where T : class
{
    try { return await JsonSerializer.DeserializeAsync<T>(ctx.Request.Body, json); }
    catch (JsonException) { return null; }
}

// Runs a POST handler on the state under the lock and answers its JsonOperationResult.
IResult Answer(HttpContext ctx, Func<OperatorAccount, (JsonOperationResult, string)> handler)
{
    JsonOperationResult result;
    string note;
    lock (state) (result, note) = handler(Op(ctx));
    Note(ctx, $"Result={result.Result} {note}");
    return Json(result);
}

// GET with ?serviceTaskDetailId=N: the detail of the logged-in operator (a replacement one when
// needMount) or a 404.
IResult WithDetail(HttpContext ctx, bool needMount, Func<Detail, (object, string)> handler)
{
    int.TryParse(ctx.Request.Query["serviceTaskDetailId"], out var id);
    lock (state)
    {
        var d = state.Find(Op(ctx), id);
        if (d == null || needMount && d.Meter.MeterMount == null)
        {
            Note(ctx, $"unknown or unreadable detail {id}");
            return Json(JsonOperationResult.Fail($"Прибор учёта {id} не найден" + (needMount ? " или не относится к замене" : "")), 404);
        }
        var (value, note) = handler(d);
        Note(ctx, note);
        return Json(value);
    }
}

string LoginPage(string token, string login, string error, string returnUrl) =>
    "<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\" /><title>Вход</title></head><body>\n" +
    "<h2>Вход в систему (стенд-заглушка сервера)</h2>\n" +
    $"<form action=\"/Account/LogOn{(string.IsNullOrEmpty(returnUrl) ? "" : "?ReturnUrl=" + Uri.EscapeDataString(returnUrl))}\" method=\"post\">\n" +
    $"<input name=\"__RequestVerificationToken\" type=\"hidden\" value=\"{token}\" />\n" +
    (error == null ? "" : $"<div class=\"validation-summary-errors\" data-valmsg-summary=\"true\"><ul><li>{WebUtility.HtmlEncode(error)}</li></ul></div>\n") +
    $"<label for=\"Login\">Логин</label><input id=\"Login\" name=\"Login\" type=\"text\" value=\"{WebUtility.HtmlEncode(login ?? "")}\" />\n" +
    "<label for=\"Password\">Пароль</label><input id=\"Password\" name=\"Password\" type=\"password\" />\n" +
    "<input id=\"RememberMe\" name=\"RememberMe\" type=\"checkbox\" value=\"true\" /><input name=\"RememberMe\" type=\"hidden\" value=\"false\" />\n" +
    "<input type=\"submit\" value=\"Войти\" />\n</form>\n</body></html>\n";

string Issue()
{
    var token = ServerState.NewToken();
    lock (state) state.Tokens.Add(token);
    return token;
}

app.MapGet("/Account/LogOn", (HttpContext ctx) =>
{
    Note(ctx, "login page, token issued");
    return Results.Content(LoginPage(Issue(), null, null, ctx.Request.Query["ReturnUrl"]), "text/html; charset=utf-8");
});

app.MapPost("/Account/LogOn", async (HttpContext ctx) =>
{
    if (!ctx.Request.HasFormContentType)
    {
        Note(ctx, "not a form");
        return Results.Text("Expected a form post.", statusCode: 400);
    }
    // Read by hand: the app's CaptchaToken (placeholder keys) is all NUL characters, which
    // ReadFormAsync refuses; the token is not checked here.
    var body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
    var form = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
        .GroupBy(kv => Uri.UnescapeDataString(kv[0].Replace('+', ' ')))
        .ToDictionary(g => g.Key, g => new Microsoft.Extensions.Primitives.StringValues(g.Select(kv => kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "").ToArray()));
    string login = form.GetValueOrDefault("Login"), password = form.GetValueOrDefault("Password"), token = form.GetValueOrDefault("__RequestVerificationToken");
    bool tokenOk;
    lock (state) tokenOk = token != null && state.Tokens.Contains(token);
    if (!tokenOk)
    {
        Note(ctx, "anti-forgery token missing or unknown");
        return Results.Text("The required anti-forgery form field \"__RequestVerificationToken\" is not present or invalid.", statusCode: 400);
    }
    OperatorAccount op;
    string sid = ServerState.NewToken();
    lock (state)
    {
        op = state.Seed.Operators.FirstOrDefault(o => string.Equals(o.Login, login, StringComparison.OrdinalIgnoreCase) && o.Password == password);
        if (op != null) state.Sessions[sid] = op;
    }
    string returnUrl = ctx.Request.Query["ReturnUrl"];
    if (op == null)
    {
        Note(ctx, $"login refused for '{login}'");
        return Results.Content(LoginPage(Issue(), login, "Неверное имя пользователя или пароль.", returnUrl), "text/html; charset=utf-8");
    }
    ctx.Items["op"] = op;
    var remember = form.GetValueOrDefault("RememberMe").Any(v => string.Equals(v, "true", StringComparison.OrdinalIgnoreCase));
    ctx.Response.Cookies.Append(AuthCookie, sid, new CookieOptions
    {
        HttpOnly = true, Path = "/", Expires = remember ? DateTimeOffset.UtcNow.AddDays(30) : null
    });
    Note(ctx, $"logged in as {op.Login} ({op.Name}), session stored");
    return Results.Redirect(!string.IsNullOrEmpty(returnUrl) && returnUrl.StartsWith('/') && !returnUrl.StartsWith("//") ? returnUrl : "/");
});

app.MapGet("/Account/LogOff", (HttpContext ctx) =>
{
    if (ctx.Request.Cookies.TryGetValue(AuthCookie, out var sid))
        lock (state)
            if (state.Sessions.Remove(sid, out var op)) ctx.Items["op"] = op;
    ctx.Response.Cookies.Delete(AuthCookie, new CookieOptions { Path = "/" });
    Note(ctx, ctx.Items["op"] != null ? "session cleared" : "no session");
    return Results.Redirect("/Account/LogOn");
});

app.MapGet("/", (HttpContext ctx) => Results.Content(
    $"<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\" /><title>Главная</title></head><body><p>Оператор: {WebUtility.HtmlEncode(Op(ctx).Name)}</p><a href=\"/Account/LogOff\">Выход</a></body></html>\n",
    "text/html; charset=utf-8"));

app.MapGet("/ServiceTask/ServerInfo", (HttpContext ctx) =>
{
    Note(ctx, $"version {state.Seed.ServerVersion}");
    return Json(new ServerInformation { ServerVersion = state.Seed.ServerVersion, SupportedApiVersions = state.Seed.SupportedApiVersions });
});

app.MapGet("/ServiceTask/GetData", (HttpContext ctx) =>
{
    lock (state)
    {
        var tasks = state.GetTasks(Op(ctx));
        Note(ctx, $"{tasks.Count} tasks, {state.Meters(Op(ctx)).Count()} meters");
        // Serialized inside the lock so a concurrent post cannot change the graph half-way.
        return Results.Content(JsonSerializer.Serialize(tasks, json), "application/json; charset=utf-8");
    }
});

app.MapGet("/Account/MetersList", (HttpContext ctx) =>
{
    lock (state)
    {
        var list = state.MetersList(Op(ctx));
        Note(ctx, $"{list.Count} meters");
        return Json(list);
    }
});

app.MapPost("/ServiceTask/LoadServiceTaskDetailIds", async (HttpContext ctx) =>
{
    var ids = await Body<List<long>>(ctx);
    return Answer(ctx, op => state.ConfirmReceipt(op, ids));
});

app.MapPost("/ServiceTask/Post", async (HttpContext ctx) =>
{
    var dto = await Body<MeterSendDto>(ctx);
    return Answer(ctx, op => state.PostReadings(op, dto));
});

app.MapPost("/ServiceTask/PostMount", async (HttpContext ctx) =>
{
    var dto = await Body<MeterMountSendDto>(ctx);
    return Answer(ctx, op => state.PostMount(op, dto));
});

app.MapPost("/ServiceTask/PostDetailState", async (HttpContext ctx) =>
{
    var dto = await Body<MeterStatusSendDto>(ctx);
    return Answer(ctx, op => state.PostDetailState(op, dto));
});

app.MapPost("/ServiceTask/PostRequestCurrentStatus", async (HttpContext ctx) =>
{
    var dto = await Body<MeterStatusSendDto>(ctx);
    return Answer(ctx, op => state.PostRequestCurrentStatus(op, dto));
});

app.MapPost("/ServiceTask/SaveDocument", async (HttpContext ctx) =>
{
    if (!ctx.Request.HasFormContentType)
        return Answer(ctx, _ => (JsonOperationResult.Fail("Ожидается multipart/form-data"), "not a form"));
    var form = await ctx.Request.ReadFormAsync();
    var file = form.Files["Document"] ?? form.Files.FirstOrDefault();
    int.TryParse(form["TaskDetailId"], out var id);
    string fileName = form["FileName"], comment = form["Comment"];
    return Answer(ctx, op =>
    {
        var d = state.Find(op, id);
        if (d == null) return (JsonOperationResult.Fail($"Неизвестный прибор учёта {id}"), $"unknown detail {id}");
        if (file == null || file.Length == 0) return (JsonOperationResult.Fail("Файл не передан"), $"detail {id}: no file");
        var entry = $"{Path.GetFileName(string.IsNullOrEmpty(fileName) ? file.FileName : fileName)} ({file.Length} bytes) \"{comment}\"";
        d.Documents.Add(entry);
        return (JsonOperationResult.Ok(), $"detail {id}: document {entry}, {d.Documents.Count} stored");
    });
});

app.MapGet("/ServiceTask/GetRequestCurrentStatus", (HttpContext ctx) =>
    WithDetail(ctx, true, d => state.GetRequestCurrentStatus(d)));

app.MapGet("/ServiceTask/GetMeterCurrentData", (HttpContext ctx) =>
    WithDetail(ctx, false, d => (state.CurrentData(d), $"meter {d.Meter.Id}: {d.Registers.Count} registers of {d.RegistersDate:s}")));

app.Run();
