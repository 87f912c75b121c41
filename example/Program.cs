// The start: builds the menu scene and hands it one click or key a line from standard input
using System;
using UnityEngine;

var scene = new Scene ();
Console.WriteLine (scene.Screen ());
string line;
while (!Application.quitRequested && (line = Console.ReadLine ()) != null) {
	Console.WriteLine ("> " + line);
	var result = scene.Click (line);
	if (result != null) {
		Console.WriteLine (result);
	}
	Console.WriteLine (scene.Screen ());
}
