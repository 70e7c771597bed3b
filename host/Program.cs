// The start: builds the game's scene, then reads the user's commands from standard input.
using System;
using Host;

Scene scene = Scene.Build();
if (Environment.GetEnvironmentVariable("HOST_UNWIRED") != null) Console.Error.WriteLine("unwired: " + string.Join(", ", scene.Unwired));
Session session = new Session(scene, Console.Out);
string line;
while ((line = Console.ReadLine()) != null) session.Execute(line);
