// Stand-in for the game's score server: runs ScoreServer on the url from args, GAMESERVER_URL or a default.
using GameServer;

string url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAMESERVER_URL");
if (string.IsNullOrEmpty(url))
{
    url = "http://127.0.0.1:5080";
}

// HOST_SEED, the host's setting for a repeatable run, seeds the server's numbers too.
int? seed = int.TryParse(Environment.GetEnvironmentVariable("HOST_SEED"), out int n) ? n : null;
WebApplication app = ScoreServer.Start(url, seed);
Console.WriteLine($"Score server stand-in listening on {url}");
app.WaitForShutdown();
