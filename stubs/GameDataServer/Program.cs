// Stands in for the game-list server that GetData and PopupItem read: the game list as XML, and each game's icon.
using System.Text.Json;
using System.Xml.Linq;

var app = WebApplication.Create(args);
// Loopback only; --urls (or ASPNETCORE_URLS) picks the port.
if (string.IsNullOrEmpty(app.Configuration["urls"])) app.Urls.Add("http://127.0.0.1:5055");
string dir = AppContext.BaseDirectory;
JsonElement games = JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "games.json"))).RootElement;

// One <game> per entry in games.json; the icon becomes an absolute URL on the host the client asked for,
// so a client going through http_proxy keeps its own host name (e.g. http://data.example/icons/1.png).
app.MapGet("/api/data/game", (HttpRequest r) => Results.Text(new XElement("response",
    new XElement("status", 1), new XElement("message", "success"),
    new XElement("data", games.EnumerateArray().Select(g => new XElement("game", g.EnumerateObject().Select(p =>
        new XElement(p.Name, p.Name == "icon" ? $"{r.Scheme}://{r.Host}/icons/{p.Value}" : p.Value.ToString())))))).ToString(SaveOptions.DisableFormatting),
    "application/xml"));

app.MapGet("/icons/{file}", (string file) =>
{
    string path = Path.Combine(dir, "icons", Path.GetFileName(file));
    return File.Exists(path) ? Results.File(path, "image/png") : Results.NotFound();
});

app.Run();
