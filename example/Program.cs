// The example host: it does the engine's part. It builds the scene, then reads commands from standard
// input, one a line, and runs at least one frame for each; look shows the screen of its frame.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

var scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null)
{
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
	switch (words.FirstOrDefault())
	{
		case "key": Host.Key(Enum.Parse<KeyCode>(words[1], true)); break;
		case "click": Host.Click(Number(1), Number(2)); break;
		case "fire": Host.Button("Fire1"); break;
		case "axis": Host.Axis(words[1], Number(2)); break;
		case "aim":
			var aim = Camera.main.transform;
			aim.forward = new Vector3(Number(1), Number(2), Number(3)) - aim.position;
			break;
		case "wait":
			// In real time, so that downloads can finish.
			for (float t = Time.deltaTime; t < Number(1); t += Time.deltaTime)
			{
				Host.Frame();
				Thread.Sleep(16);
			}
			break;
		case "look":
			Host.Frame();
			Look();
			continue;
		default:
			Console.WriteLine("usage: key NAME | click X Y | fire | axis NAME VALUE | aim X Y Z | wait SECONDS | look");
			continue;
	}
	Host.Frame();
}

void Look()
{
	foreach (var (kind, rect, text) in Host.drawn) Console.WriteLine($"{kind} {rect} {text}");
	foreach (var guiText in Host.All<GUIText>()) Console.WriteLine($"GUIText {guiText.gameObject.name}: {guiText.text}");
	Console.WriteLine("level: " + (Application.loadedLevelName ?? "none"));
	Console.WriteLine("prefs: " + string.Join(", ", PlayerPrefs.values.Select(p => p.Key + " = " + p.Value)));
	Console.WriteLine($"showroom camera: {scene.showroom1.transform.position}; grid mover: {scene.gridMove.transform.position}");
	var colour = Host.All<MonoBehaviour>().Where(b => b is CarColor or ChangeCarMat && b.enabled);
	Console.WriteLine("colour script on: " + string.Join(", ", colour.Select(b => b.GetType().Name).DefaultIfEmpty("none")));
	Console.WriteLine("marks: " + string.Join(", ", Host.All<DS_Decals>().Select(d => $"{d.gameObject.name} {d.decalsMesh?.projectors.Count ?? 0}")));
}
