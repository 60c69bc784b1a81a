// The start: does Unity's part for the game's scripts. An optional argument points the save folder elsewhere.
using System;
using UnityEngine;

if (args.Length > 0) Application.persistentDataPath = args[0];
var commands = new Commands();
string line;
while (!Engine.Quitting && (line = Console.ReadLine()) != null) commands.Run(line);
