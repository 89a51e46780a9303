// The start: builds a scene in code, as the Unity editor's scene file would hold it, and runs it in
// the engine stand-in's player, which reads commands from standard input.
using System;
using UnityEngine;

if (args.Length > 0 && args[0] == "demo") DemoScene.Build();
else MainScene.Build();
Player.Run(Console.In);
