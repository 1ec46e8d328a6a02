// The start: loads scene_loading, runs the game at 60 frames a second and reads commands from standard input until it ends.
//   wait SECONDS               runs the game that long
//   send OBJECT MESSAGE [ARG]  GameObject.SendMessage on the named active object (a tap is OnClick, a drag OnDrag X,Y then
//                              OnDragEnd, a button's EventDelegate a public method); ARG: true/false, integer, decimal, X,Y or text
//   move OBJECT X Y Z          places an object, as the editor or physics would
//   labels                     prints NAME: TEXT for each active UILabel
//   objects [PREFIX]           prints the names of the active objects starting with PREFIX
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.SetPersistentDataPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AirplaneFirefighterSimulator"));
		Engine.Start("scene_loading");
		Stopwatch clock = Stopwatch.StartNew();
		double frameDue = 0;
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Blank lines and lines starting with # are skipped without echo.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			switch (words[0])
			{
				// Malformed commands fail their guard and fall to the unknown-command reply.
				case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
					// Pacing restarts with each wait, so time spent reading input is not made up.
					// At 60 frames a second, wait 2 runs 120 steps.
					clock.Restart();
					frameDue = 0;
					for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++)
					{
						Engine.Step();
						frameDue += Engine.FrameTime * 1000;
						// Sleeps only when ahead of the clock; when behind, steps run back to back
						// and none are skipped.
						int ahead = (int)(frameDue - clock.ElapsedMilliseconds);
						if (ahead > 0) System.Threading.Thread.Sleep(ahead);
					}
					break;
				case "send" when words.Length >= 3:
					Find(words[1])?.SendMessage(words[2], words.Length > 3 ? Parse(string.Join(" ", words.Skip(3))) : null);
					break;
				// All three coordinates are checked here, so Number below cannot throw.
				case "move" when words.Length == 5 && words.Skip(2).All(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out _)):
					GameObject target = Find(words[1]);
					if (target != null) target.transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
					break;
				case "labels":
					foreach (UILabel label in Active().Select(o => o.GetComponent<UILabel>()).Where(l => l != null)) Console.WriteLine(label.name + ": " + label.text.Replace("\n", " / "));
					break;
				case "objects":
					Console.WriteLine(string.Join(", ", Active().Select(o => o.name).Where(n => words.Length < 2 || n.StartsWith(words[1]))));
					break;
				default:
					Console.WriteLine("Unknown command: " + line + " (wait SECONDS, send OBJECT MESSAGE [ARG], move OBJECT X Y Z, labels, objects [PREFIX])");
					break;
			}
		}
	}

	static GameObject[] Active() => Engine.ActiveObjects().ToArray();

	static GameObject Find(string name)
	{
		// With duplicate names the first active one wins.
		GameObject found = Active().FirstOrDefault(o => o.name == name);
		if (found == null) Console.WriteLine("No active object named " + name);
		return found;
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	static object Parse(string arg)
	{
		// Order sets the type: 5 is an int, 5.5 a float, 1,2 a Vector2, anything else text.
		if (bool.TryParse(arg, out bool flag)) return flag;
		if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out int whole)) return whole;
		if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float number)) return number;
		string[] xy = arg.Split(',');
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return new Vector2(x, y);
		return arg;
	}
}
