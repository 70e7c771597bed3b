// The start: builds the game's scene, then reads the user's commands from standard input.
using System;
using Host;

// HOST_SEED makes a run repeatable: the game's random numbers start from that seed, and again after the
// first frame, so a run goes the same whether or not the game had to make up a name for a new player.
string seed = Environment.GetEnvironmentVariable("HOST_SEED");
if (!string.IsNullOrEmpty(seed)) UnityEngine.Random.seed = int.Parse(seed);
Scene scene = Scene.Build();
Session session = new Session(scene, Console.Out);
if (!string.IsNullOrEmpty(seed)) UnityEngine.Random.seed = int.Parse(seed);
string line;
while ((line = Console.ReadLine()) != null) session.Execute(line);
