// Stand-in for the game's score server: runs ScoreServer on the url from args, GAMESERVER_URL or a default.
using GameServer;

string url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAMESERVER_URL");
if (string.IsNullOrEmpty(url))
{
    url = "http://127.0.0.1:5080";
}

WebApplication app = ScoreServer.Start(url);
Console.WriteLine($"Score server stand-in listening on {url}");
app.WaitForShutdown();
