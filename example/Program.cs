using System;
using UnityEngine;

// Reads one command a line and prints the screen after each; settings are kept in the working
// directory.
Scene scene = new Scene("playerprefs.txt");
Console.WriteLine(scene.Screen());
string line;
while (!Engine.Ended && (line = Console.ReadLine()) != null)
{
    scene.Run(line);
    Console.WriteLine(scene.Screen());
}
if (!Engine.Ended)
{
    Application.Quit();
    scene.Frame();
}
