/*
 * Plays each input line on one scene, printing its state or the unreadable line.
 */
using System;
using System.Globalization;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var scene = new Scene();
for (string line; (line = Console.ReadLine()) != null;)
{
    Console.WriteLine(scene.PlayLine(line) ? scene.ToString() : $"can't read: {line}");
}
