// The start: plays the Unity player's part. Reads one command a line from standard input and prints the screen
// after each; SEED seeds Random, LANG sets the system language.
using System;
using UnityEngine;

string seed = Environment.GetEnvironmentVariable("SEED");
if (!string.IsNullOrEmpty(seed)) UnityEngine.Random.InitState(int.Parse(seed));
Host.Start();
Console.Write(Host.Screen());
string line;
while (!Player.Quit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Host.Command(line);
    Console.Write(Host.Screen());
}
