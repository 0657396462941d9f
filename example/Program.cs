// The host's part for the start: plays the engine for the opening scene. It creates the start's object,
// steps frames, types a name when one is asked for, and prints the account and the level asked for.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string name = args.Length > 0 ? args[0] : "Player";
		Host.Reset();
		new GameObject("_Login").AddComponent<LoginSceneStart>();
		for (int frame = 0; frame < 300 && Host.LevelAsked == null; frame++)
		{
			Host.Step();
			if (Host.GuiTexts.Contains("Enter your name"))
			{
				Console.WriteLine("Name asked for; typing \"" + name + "\"");
				Host.Type(name);
				Host.Step();
				Host.ClickGuiText("OK");
			}
		}
		BasicInfo basicInfo = BasicInfo.Instance;
		OwnedMoney money = OwnedMoney.getInstance();
		Console.WriteLine("Player: " + basicInfo.userName + ", level " + basicInfo.level);
		Console.WriteLine("Gold " + money.gold + ", gem " + money.gem + ", energy " + money.energy + "/" + OwnedMoney.MAX_ENERGY);
		Console.WriteLine("Level asked for: " + Host.LevelAsked);
	}
}
