using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in holds static state, as Unity does: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh game in the console host, with its own save folder, and reads what the
/// player would see (objects shown, labels, sprites) and what was printed (sound, ads, analytics).
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	readonly string save = Path.Combine(Path.GetTempPath(), "escape-tests", Guid.NewGuid().ToString());
	protected Host game;

	protected GameTest()
	{
		Console.SetOut(output);
		game = new Host(save);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(save, true);
	}

	protected string Output { get { return output.ToString(); } }

	protected string SaveFolder { get { return save; } }

	protected void Run(params string[] lines)
	{
		foreach (string line in lines) {
			game.Run(line);
		}
	}

	protected void Repeat(int times, string line)
	{
		for (int i = 0; i < times; i++) {
			game.Run(line);
		}
	}

	/// <summary>Quits (saving PlayerPrefs, as the host does on exit) and starts the game again.</summary>
	protected void Restart()
	{
		PlayerPrefs.Save();
		game = new Host(save);
	}

	/// <summary>Starts again from saved progress: clearNum, play count and points.</summary>
	protected void StartAt(int clearNum, int playCount = 1, int points = 0)
	{
		PlayerPrefs.SetInt("PlayerPrefsClearStageNum", clearNum);
		PlayerPrefs.SetInt("PlayerPrefsPlayCount", playCount);
		PlayerPrefs.SetInt("PlayerPrefsPointCount", points);
		Restart();
	}

	/// <summary>From the title with the given progress to the stage, its story told.</summary>
	protected void Enter(int stage, int points = 0)
	{
		StartAt(Math.Max(stage, 2), 1, points);
		Run("tap GameManager.GameStart", "tap GameManager.SelectStage " + stage);
		GameManager.Instance.HPPercent = -1;
		for (int i = 0; i < 20 && Shown("NextButton"); i++) {
			Run("tap GameManager.NextTalk");
		}
	}

	/// <summary>Closes a message: the first tap finishes its text, the second closes it.</summary>
	protected void Close()
	{
		Run("tap GameManager.hideObjDialog", "tap GameManager.hideObjDialog");
	}

	protected void Pick(params string[] items)
	{
		foreach (string item in items) {
			Run("tap " + item + ".OnTapItem");
			Close();
		}
	}

	protected void Use(int slot, params string[] taps)
	{
		Run("tap GameManager.OnItemSelect " + slot);
		Run(taps);
	}

	/// <summary>Sets a four-digit tablet of the stage script to code and presses OK.</summary>
	protected void Code(string gimmick, params int[] code)
	{
		Run("tap " + gimmick + ".showTablet");
		for (int i = 0; i < code.Length; i++) {
			Repeat(code[i], "tap " + gimmick + ".OnPlus " + i);
		}
		Run("tap " + gimmick + ".OnOk");
	}

	/// <summary>Opens the unlocked door and waits for the clear screen.</summary>
	protected void Escape(string gimmick)
	{
		Close();
		Run("tap " + gimmick + ".OpenDoor", "wait 0.8");
		Assert.True(Shown("ClearUI"));
	}

	protected GameObject Find(string name)
	{
		return game.Find(name);
	}

	protected bool Shown(string name)
	{
		GameObject obj = Find(name);
		return obj != null && obj.activeInHierarchy;
	}

	protected string Text(string name)
	{
		return Find(name).GetComponent<UILabel>().text;
	}

	protected string Sprite(string name)
	{
		return Find(name).GetComponent<UISprite>().spriteName;
	}

	/// <summary>The message on screen, typed out to its end.</summary>
	protected string Message()
	{
		Run("wait 3");
		return Shown("textBox") ? Text("textBoxLB") : null;
	}
}
