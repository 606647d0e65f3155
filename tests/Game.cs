using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine's static state (scenes, time scale, GameManager.mystate).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes with its typed commands, as a player at the start would.
/// </summary>
static class Game
{
	public static void Menu()
	{
		GlobalValue.isSound = true;
		Time.timeScale = 1;
		Play.Launch();
	}

	public static void Match()
	{
		Menu();
		Run("click OnPlay", "wait 0.6");
	}

	public static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Play.Command(line);
		}
	}

	// What the commands or calls of act print.
	public static string Output(Action act)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			act();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	// The sheep container of lane i, 1 to 5.
	public static Transform Lane(int i)
	{
		return GameObject.Find("Shine" + i).transform.GetChild(1);
	}

	// The first sheep of a side, Player or Enemy, in lane i, whether in play yet or not.
	public static GameObject Sheep(int i, string side)
	{
		return Enumerable.Range(0, Lane(i).childCount).Select(c => Lane(i).GetChild(c).gameObject).FirstOrDefault(g => g.tag.EndsWith(side));
	}
}
