// Stand-in for the game's score server: answers the planesbattle.php form methods from memory.
using System.Globalization;
using System.Text;

namespace GameServer;

public static class ScoreServer
{
    private static readonly string[] Countries = { "China", "Japan", "Germany", "France", "Brazil", "United_States_of_America" };

    // With a seed, the ids and made-up players it hands out repeat from run to run.
    public static WebApplication Start(string url, int? seed = null)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        WebApplication app = builder.Build();

        var players = new Dictionary<string, Player>();
        Random random = seed.HasValue ? new Random(seed.Value) : new Random();
        app.MapPost("/planesbattle.php", async (HttpRequest request) =>
        {
            IFormCollection form = request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
            lock (players)
            {
                string body = Handle(players, form, random);
                return body == null ? Results.BadRequest() : Results.Text(body, "text/plain");
            }
        });

        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    private static string Handle(Dictionary<string, Player> players, IFormCollection form, Random random)
    {
        DateTime today = DateTime.Today;
        switch (form["method"].ToString())
        {
            case "GetNewID":
                return NewId(random);
            case "GetTime":
                return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            case "GetTodayBest100":
                Store(players, form, today, true);
                return Board(players.Values.Where(p => p.TodayDate == today), p => p.TodayBest);
            case "GetAllBest100":
                Store(players, form, today, false);
                return Board(players.Values, p => p.AllBest);
            case "GetRandomName":
                return RandomNames(players, random);
            case "GetTodayBest1":
                Player best = players.Values.Where(p => p.TodayDate == today).OrderByDescending(p => p.TodayBest).FirstOrDefault();
                return best == null ? string.Empty : Row(best, best.TodayBest);
            default:
                return null;
        }
    }

    // A today-board submission is a score made today (and so also counts all-time); an all-time
    // submission carries the all-time best, whose date is unknown, so it only updates that.
    private static void Store(Dictionary<string, Player> players, IFormCollection form, DateTime today, bool scoredToday)
    {
        string id = Clean(form["id"]);
        if (id.Length == 0)
        {
            return;
        }

        bool isNew = !players.TryGetValue(id, out Player player);
        if (isNew)
        {
            player = new Player { Id = id };
            players[id] = player;
        }

        player.Name = Clean(form["name"]);
        player.Level = ToInt(form["level"]);
        player.Country = Clean(form["country"]);
        player.Plane = ToInt(form["plane"]);

        int score = ToInt(form["score"]);
        if (isNew || score > player.AllBest)
        {
            player.AllBest = score;
        }

        if (scoredToday && (player.TodayDate != today || score > player.TodayBest))
        {
            player.TodayBest = score;
            player.TodayDate = today;
        }
    }

    private static string Board(IEnumerable<Player> players, Func<Player, int> score)
    {
        var text = new StringBuilder();
        foreach (Player player in players.OrderByDescending(score).Take(100))
        {
            text.Append(Row(player, score(player))).Append('/');
        }

        return text.ToString();
    }

    private static string Row(Player p, int score) => $"{p.Id}|{p.Name}|{p.Level}|{p.Country}|{score}|{p.Plane}";

    private static string RandomNames(Dictionary<string, Player> players, Random random)
    {
        var text = new StringBuilder();
        var used = new HashSet<string>(players.Keys);
        int rows = 0;
        foreach (Player p in players.Values.OrderBy(_ => random.Next()).Take(20))
        {
            text.Append($"{p.Id}|{p.Name}|{p.Level}|{p.Country}|{p.Plane}/");
            rows++;
        }

        for (; rows < 20; rows++)
        {
            string id;
            do
            {
                id = NewId(random);
            }
            while (!used.Add(id));

            string country = Countries[random.Next(Countries.Length)];
            text.Append($"{id}|Pilot{random.Next(1000, 10000)}|{random.Next(45)}|{country}|{random.Next(7)}/");
        }

        return text.ToString();
    }

    // 32 hex digits, as a Guid's "N" form.
    private static string NewId(Random random)
    {
        byte[] bytes = new byte[16];
        random.NextBytes(bytes);
        return Convert.ToHexString(bytes).ToLowerInvariant();
    }

    // "|" and "/" separate fields and rows, so they may not appear inside a stored field.
    private static string Clean(string value) => (value ?? string.Empty).Replace('|', '_').Replace('/', '_');

    private static int ToInt(string value) => int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : 0;

    private sealed class Player
    {
        public string Id;
        public string Name;
        public int Level;
        public string Country;
        public int Plane;
        public int AllBest;
        public int TodayBest;
        public DateTime TodayDate;
    }
}
