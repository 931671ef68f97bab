using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays Unity's part for the game: builds the main scene and registers the twelve stages as
/// levels 1-12, runs frames of 1/30 s and delivers the console's commands (tap, call, wait, show).
/// </summary>
public class Host
{
	public const float Frame = 1f / 30;

	/// <summary>Starts a fresh game whose PlayerPrefs live in saveFolder and runs its first frame.</summary>
	public Host(string saveFolder)
	{
		Engine.NewGame(saveFolder);
		Stages.Register();
		MainScene.Build();
		Engine.Step(Frame);
	}

	public void Run(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
		try {
			Command(words[0], rest);
		} catch (Exception e) {
			Console.WriteLine(e.GetType().FullName + ": " + e.Message);
		}
	}

	void Command(string command, string rest)
	{
		switch (command) {
		case "tap":
			string[] tap = rest.Split(' ', 2);
			Deliver(tap[0], tap.Length > 1 ? tap[1] : null, null);
			break;
		case "call":
			string[] call = rest.Split(' ', 2);
			Deliver(call[0], null, call.Length > 1 ? call[1] : string.Empty);
			break;
		case "wait":
			Wait(float.Parse(rest, CultureInfo.InvariantCulture));
			break;
		case "show":
			Console.Write(Show());
			break;
		case "":
			break;
		default:
			Console.WriteLine("unknown command: " + command + " (tap, call, wait, show)");
			break;
		}
	}

	public void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds / Frame); i > 0; i--) {
			Engine.Step(Frame);
		}
	}

	/// <summary>The first live object of that name (or path, parent/child), active or not.</summary>
	public GameObject Find(string path)
	{
		string[] names = path.Split('/');
		return Engine.Objects.FirstOrDefault(o => o.name == names[^1] && (names.Length == 1 || o.transform.parent?.name == names[^2]));
	}

	/// <summary>
	/// Calls Target.Method, Target being an active object's name or a component's type name, then
	/// runs one frame. A tap (args null) calls it with UIButton.current set to the active button
	/// of that name, else to a new one; a call converts args to the method's parameters (a lone
	/// string parameter takes them all).
	/// </summary>
	void Deliver(string targetMethod, string buttonName, string args)
	{
		int dot = targetMethod.LastIndexOf('.');
		string target = dot < 0 ? targetMethod : targetMethod.Substring(0, dot);
		string method = targetMethod.Substring(dot + 1);
		GameObject obj = Engine.Objects.FirstOrDefault(o => o.name == target && o.activeInHierarchy);
		Component typed = Engine.Objects.SelectMany(o => o.GetComponents(typeof(Component)))
			.Where(c => Names(c.GetType()).Contains(target)).OrderBy(c => !c.gameObject.activeInHierarchy).FirstOrDefault();
		object[] receivers = obj != null ? obj.GetComponents(typeof(Component)).Cast<object>().Append(obj).ToArray()
			: typed != null ? new object[] { typed, typed.gameObject } : new object[0];
		foreach (object receiver in receivers) {
			foreach (MethodInfo info in receiver.GetType().GetMethods().Where(m => m.Name == method)) {
				object[] values = Convert(info.GetParameters(), args);
				if (values != null) {
					Tap(buttonName, receiver, () => Engine.Invoke(info, receiver, values));
					Engine.Step(Frame);
					return;
				}
			}
		}
		Console.WriteLine("nothing active answers " + targetMethod);
	}

	static string[] Names(Type type)
	{
		return type == typeof(object) ? new string[0] : Names(type.BaseType).Append(type.Name).ToArray();
	}

	static object[] Convert(ParameterInfo[] parameters, string args)
	{
		if (args == null) {
			return parameters.Length == 0 ? new object[0] : null;
		}
		int required = parameters.Count(p => !p.IsOptional);
		string[] words = required == 1 && parameters[0].ParameterType == typeof(string) ? new[] { args }
			: args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length < required || words.Length > parameters.Length) {
			return null;
		}
		return parameters.Select((p, i) => i >= words.Length ? p.DefaultValue : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, words[i])
			: System.Convert.ChangeType(words[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
	}

	static void Tap(string buttonName, object receiver, Action handler)
	{
		if (buttonName == null) {
			UIButton.current = null;
			handler();
			return;
		}
		Transform root = (receiver as Component)?.transform ?? ((GameObject)receiver).transform;
		while (root.parent != null) {
			root = root.parent;
		}
		UIButton button = Engine.Objects.Where(o => o.name == buttonName && o.activeInHierarchy)
			.Select(o => o.GetComponent<UIButton>()).Where(b => b != null).OrderBy(b => !IsUnder(b.transform, root)).FirstOrDefault();
		GameObject made = button == null ? new GameObject(buttonName) : null;
		if (made != null) {
			button = made.AddComponent<UIButton>();
		}
		if (!button.Tap(handler)) {
			Console.WriteLine("button " + buttonName + " is disabled and takes no tap");
		}
		UnityEngine.Object.Destroy(made);
	}

	static bool IsUnder(Transform t, Transform root)
	{
		for (; t != null; t = t.parent) {
			if (t == root) {
				return true;
			}
		}
		return false;
	}

	/// <summary>What the screen shows: each active object by path, with its text, sprite or colour.</summary>
	public string Show()
	{
		StringBuilder screen = new StringBuilder();
		foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null).ToArray()) {
			Show(root.transform, string.Empty, screen);
		}
		AudioSource bgm = Find("audioBGM").GetComponent<AudioSource>();
		screen.AppendLine("BGM: " + bgm.clip + (bgm.mute ? " (muted)" : bgm.isPlaying ? " (playing)" : " (paused)"));
		return screen.ToString();
	}

	static void Show(Transform t, string path, StringBuilder screen)
	{
		if (!t.gameObject.activeSelf) {
			return;
		}
		path += t.name;
		UILabel label = t.GetComponent<UILabel>();
		UISprite sprite = t.GetComponent<UISprite>();
		UIButton button = t.GetComponent<UIButton>();
		Light light = t.GetComponent<Light>();
		screen.Append(path);
		if (label != null) {
			screen.Append(" \"" + label.text.Replace("\n", "\\n") + "\"");
		}
		if (sprite != null) {
			screen.Append(" [" + sprite.spriteName + " " + sprite.color + "]");
		}
		if (button != null && (!button.isEnabled || !button.enabled)) {
			screen.Append(" (disabled)");
		}
		if (light != null) {
			screen.Append(light.enabled ? " (on)" : " (off)");
		}
		screen.AppendLine();
		for (int i = 0; i < t.childCount; i++) {
			Show(t.GetChild(i), path + "/", screen);
		}
	}
}
