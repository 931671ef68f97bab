using System;
using System.IO;
using UnityEngine;

// The console host: starts the game as Unity would, reads one command a line until the end of
// standard input (tap, call, wait, show; see README.md) and saves PlayerPrefs on exit.
Host host = new Host(Path.GetFullPath("save"));
string line;
while ((line = Console.ReadLine()) != null) {
	host.Run(line);
}
PlayerPrefs.Save();
