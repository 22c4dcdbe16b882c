// Loads the start's level afresh for each test and plays it through the host's commands.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class LevelTest : IDisposable
{
	protected readonly StringWriter Errors = new StringWriter();
	private readonly TextWriter _standardError = Console.Error;

	protected LevelTest()
	{
		Console.SetError(Errors);
		Run("release W", "release A", "release S", "release D", "release Mouse0", "mouse 0 0");
		Level.Start(Level.DefaultSeed);
		Engine.Frame();
	}

	public void Dispose()
	{
		Console.SetError(_standardError);
	}

	protected static void Run(params string[] commands)
	{
		foreach(string command in commands)
		{
			Assert.Equal("", Host.Execute(command));
		}
	}

	// Plays that long and tells whether the condition held in any frame.
	protected static bool Seen(float seconds, Func<bool> condition)
	{
		bool seen = false;
		for(int frames = (int)Math.Round(seconds / Engine.frameTime); frames > 0; frames--)
		{
			Engine.Frame();
			seen |= condition();
		}
		return seen;
	}

	protected static int Coins { get { return Level.Game.CoinCount; } }

	protected static List<BasicEnemyController> AliveEnemies()
	{
		List<BasicEnemyController> enemies = new List<BasicEnemyController>();
		for(int i = 0; i < Level.Enemies.childCount; i++)
		{
			BasicEnemyController enemy = Level.Enemies.GetChild(i).GetComponent<BasicEnemyController>();
			if(enemy.gameObject.activeSelf && enemy.State != BasicEnemyController.StateEnum.Dying)
			{
				enemies.Add(enemy);
			}
		}
		return enemies;
	}

	// An enemy from the wave's pool, set up as WaveManager sets up its spawns.
	protected static BasicEnemyController SpawnEnemy(float x, float y)
	{
		BasicEnemyController enemy = (BasicEnemyController)Singleton<WaveManager>.Instance._basicEnemyPrefab.Spawn(Level.Enemies, new Vector3(x, y, 0));
		enemy.Setup();
		return enemy;
	}

	// Architect mode as GameManager opens it after a wave.
	protected static void OpenArchitectMode()
	{
		Level.Game._playerControl.EnablePlayerControl(false);
		Level.Architect.OpenArchitectMode();
		Engine.Frame();
	}

	// The screen pixel at the centre of a grid cell (the camera shows world 0, 0 at pixel 160, 90).
	protected static string Cell(string command, int x, int y)
	{
		return string.Format("{0} {1} {2}", command, 160 - 85 + x * 17 + 8, 90 - 85 + y * 17 + 8);
	}

	protected static GameObject Build(string button, int x, int y)
	{
		int before = Level.Environment.childCount;
		Run(Cell("click", x, y), "button " + button);
		Assert.Equal(before + 1, Level.Environment.childCount);
		return Level.Environment.GetChild(before).gameObject;
	}
}
