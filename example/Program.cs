// The start: the engine player's part. It builds the scenes, plays the one named (build index 0 by
// default) and reads commands, one a line: click NAME, key KEY, wait SECONDS. After each it prints
// the screen.
using System;
using UnityEngine;

Scenes.Register();
Player.Play(args.Length > 0 ? args[0] : Scenes.First);
Console.WriteLine(Player.Screen());
string line;
while ((line = Console.ReadLine()) != null) {
    string[] command = line.Trim().Split(' ', 2);
    string argument = command.Length > 1 ? command[1] : string.Empty;
    switch (command[0]) {
        case "click" when Player.Click(argument):
            break;
        case "click":
            Console.WriteLine("nothing to click named " + argument);
            continue;
        case "key" when Enum.TryParse(argument, out KeyCode key):
            Player.Frames(1, key);
            break;
        case "wait" when float.TryParse(argument, out float seconds):
            Player.Wait(seconds);
            break;
        default:
            Console.WriteLine("unknown command: " + line);
            continue;
    }
    Console.WriteLine(Player.Screen());
}
