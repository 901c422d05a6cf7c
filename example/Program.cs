// The game's part: gives the script its scenario file and player 1's civilization prefix from the
// arguments, calls Main() as the game does, and prints what the script asked of the game.
using System;

if (args.Length > 0) {
    RandomMap.Variables["scenarioFile"] = args[0];
}
if (args.Length > 1) {
    RandomMap.PlayerCivs[1] = args[1];
}

new RMScript().Main();

foreach (string line in RandomMap.Log) {
    Console.WriteLine(line);
}
