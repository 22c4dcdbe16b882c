/*
 * The start: loads the level and plays it on typed commands, one a line from standard input.
 * The first argument, when given, is the Random seed.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public const string Help = "commands: wait SECONDS, hold KEY, release KEY (W A S D Mouse0), mouse X Y, click X Y, button NAME, show";

	public static void Main(string[] args)
	{
		int seed = Level.DefaultSeed;
		if(args.Length > 0 && !int.TryParse(args[0], out seed))
		{
			Console.WriteLine("the seed must be a whole number");
			return;
		}
		Level.Start(seed);
		// The first frame, as the engine runs it before anything shows.
		Engine.Frame();
		Console.WriteLine(Help);

		string line;
		while((line = Console.ReadLine()) != null)
		{
			Console.Write(Execute(line));
		}
	}

	// Runs one command and returns what it prints.
	public static string Execute(string line)
	{
		int comment = line.IndexOf('#');
		string[] words = (comment >= 0 ? line.Substring(0, comment) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
		{
			return "";
		}

		float x = 0, y = 0;
		KeyCode key = KeyCode.A;
		bool numbers = words.Length == (words[0] == "wait" ? 2 : 3)
			&& float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& (words.Length == 2 || float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y));
		bool isKey = words.Length == 2 && Enum.TryParse(words[1], true, out key) && Enum.IsDefined(typeof(KeyCode), key);

		switch(words[0])
		{
			case "wait":
				if(!numbers || !float.IsFinite(x) || x < 0)
					return "wait takes a number of seconds\n";
				Engine.Step(x);
				return "";
			case "hold":
			case "release":
				if(!isKey)
					return "hold and release take W, A, S, D or Mouse0\n";
				Input.SetKey(key, words[0] == "hold");
				return "";
			case "mouse":
			case "click":
				if(!numbers)
					return words[0] + " takes the screen pixel X Y\n";
				Input.mousePosition = new Vector3(x, y, 0);
				if(words[0] == "click")
				{
					Input.SetKey(KeyCode.Mouse0, true);
					Engine.Frame();
					Input.SetKey(KeyCode.Mouse0, false);
				}
				return "";
			case "button":
				Button button;
				if(words.Length != 2 || !Level.Buttons.TryGetValue(words[1], out button))
					return "buttons: " + string.Join(", ", Level.Buttons.Keys) + "\n";
				if(!button.gameObject.activeInHierarchy)
					return "the " + words[1] + " button isn't shown\n";
				button.onClick.Invoke();
				return "";
			case "show":
				return Show();
			default:
				return "unknown command '" + words[0] + "'; " + Help + "\n";
		}
	}

	// What the screen shows.
	public static string Show()
	{
		StringBuilder s = new StringBuilder();
		s.AppendFormat(CultureInfo.InvariantCulture, "time {0:F2} s\n", Time.timeSinceLevelLoad);
		s.AppendFormat("{0}, money {1}\n", Level.WaveText.text, Level.MoneyText.text);
		s.AppendFormat(CultureInfo.InvariantCulture, "health bar {0:F0}, energy bar {1:F0}\n", Level.HealthBar.rectTransform.sizeDelta.x, Level.EnergyBar.rectTransform.sizeDelta.x);
		if(Level.InfoPanel.activeInHierarchy)
			s.AppendFormat("info: {0}\n", Level.InfoText.text);
		if(Level.ArchitectPanel.activeInHierarchy)
			s.Append("architect mode is open\n");
		if(Level.BuildPanel.activeInHierarchy)
			s.AppendFormat("build panel: wall {0}, energy tower {1}, rocket tower {2}\n", Level.WallPriceText.text, Level.EnergyTowerPriceText.text, Level.RocketTowerPriceText.text);
		if(Level.BuildingInfoPanel.activeInHierarchy)
			s.AppendFormat("building info: {0}, sell price {1}\n", Level.BuildingTitleText.text, Level.SellPriceText.text);
		if(Level.GameOverPanel.activeInHierarchy)
			s.Append("GAME OVER (button restart)\n");
		if(Level.GameFinishedPanel.activeInHierarchy)
			s.Append("GAME FINISHED\n");
		s.AppendFormat(CultureInfo.InvariantCulture, "player at {0}, health {1:F1}\n", (Vector2)Level.Player.position, Level.PlayerHealth.HealthAmount);

		int enemies = 0;
		Vector2 nearest = Vector2.zero;
		for(int i = 0; i < Level.Enemies.childCount; i++)
		{
			BasicEnemyController enemy = Level.Enemies.GetChild(i).GetComponent<BasicEnemyController>();
			Vector2 offset = enemy.transform.position - Level.Player.position;
			if(!enemy.gameObject.activeInHierarchy || enemy.State == BasicEnemyController.StateEnum.Dying)
				continue;
			if(enemies++ == 0 || offset.sqrMagnitude < (nearest - (Vector2)Level.Player.position).sqrMagnitude)
				nearest = enemy.transform.position;
		}
		s.AppendFormat("enemies alive {0}", enemies);
		if(enemies > 0)
			s.AppendFormat(", the nearest at pixel ({0:F0}, {1:F0})", nearest.x + Screen.width * 0.5f, nearest.y + Screen.height * 0.5f);
		s.Append("\n");

		float half = Level.Architect._gridSizeX * Level.Architect._tileSize * 0.5f;
		for(int i = 0; i < Level.Environment.childCount; i++)
		{
			Transform building = Level.Environment.GetChild(i);
			Vector3 pos = building.position;
			string where = building.tag == "Untagged" ? "at the centre" : string.Format("in cell ({0}, {1})", (int)((pos.x + half) / Level.Architect._tileSize), (int)((pos.y + half) / Level.Architect._tileSize));
			s.AppendFormat(CultureInfo.InvariantCulture, "{0} {1}, health {2:F1}\n", building.name.Replace("(Clone)", ""), where, building.GetComponent<Health>().HealthAmount);
		}

		int shots = 0;
		foreach(AudioClip clip in Level.Sounds.playedClips)
		{
			if(clip == Level.GunShot)
				shots++;
		}
		int particles = 0;
		foreach(ParticleSystem particleSystem in Level.Particles)
		{
			particles += particleSystem.emittedCount;
		}
		s.AppendFormat("shots {0}, sounds {1}, particles {2}\n", shots, Level.Sounds.playedClips.Count, particles);
		return s.ToString();
	}
}
