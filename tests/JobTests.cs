// One short test for each job of the game, played as the start plays it.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test here starts from the level the LevelTest constructor has just loaded and advanced by
/// one frame, so no state carries over between tests.
/// </summary>
public class JobTests : LevelTest
{
	[Fact]
	public void Start_ShowsWaveOneThenBeginsTheFirstWave()
	{
		// The first frame after the start shows the banner for wave one before any enemy exists.
		Assert.True(Level.InfoPanel.activeSelf);
		Assert.Equal("Wave 1", Level.InfoText.text);
		// 2.1 s is just past the banner's time, so by now the banner is hidden and the wave at
		// index 0 has begun spawning.
		Run("wait 2.1");
		Assert.False(Level.InfoPanel.activeSelf);
		Assert.Equal(0, Singleton<WaveManager>.Instance.WaveIndex);
		Assert.NotEmpty(AliveEnemies());
		// Errors took over Console.Error in the constructor, so an empty string means nothing was
		// written to standard error since the level loaded.
		Assert.Equal("", Errors.ToString());
	}

	[Fact]
	public void Waves_SpawnTwentyEnemiesOutsideTheScreenThatChaseThePlayer()
	{
		Run("wait 2");
		Rect rect = PixelPerfectCamera.Instance.ScreenRect;
		Vector3 first = AliveEnemies()[0].transform.position;
		// Takes the largest of the four signed distances past the screen edges; it is positive
		// only outside the rect. For example, an enemy at x = xMax + 29.5 with y inside the rect
		// gives 29.5.
		float outside = Mathf.Max(Mathf.Max(rect.xMin - first.x, first.x - rect.xMax), Mathf.Max(rect.yMin - first.y, first.y - rect.yMax));
		Assert.InRange(outside, 29.0f, 30.0f);
		// Kept so the later check can show the enemy has closed in on the player.
		float before = (first - Level.Player.position).magnitude;

		// Eleven seconds in all: every enemy of the first wave has spawned, and the wave counts as
		// over while all twenty are still alive.
		Run("wait 9");
		Assert.Equal(20, AliveEnemies().Count);
		Assert.True(Singleton<WaveManager>.Instance.IsWaveOver());
		// The first living enemy must be at least 40 units nearer the player than it was at spawn.
		Assert.True((AliveEnemies()[0].transform.position - Level.Player.position).magnitude < before - 40);
		Assert.All(AliveEnemies(), e => Assert.Same(Level.Player, e._enemyMovement.TargetTransform));
	}

	[Fact]
	public void Move_KeysAccelerateUpToTheCapAndFootstepsFollowSpeed()
	{
		// Holding two keys gives a diagonal move.
		Run("hold D", "hold W", "wait 0.5");
		Rigidbody2D body = Level.Player.GetComponent<Rigidbody2D>();
		Assert.True(Level.Player.position.x > 2 && Level.Player.position.y > -18);
		// The speed cap is 10; the upper bound leaves room for float rounding of the diagonal.
		Assert.InRange(body.velocity.magnitude, 8.9f, 10.001f);
		// Footstep volume is speed divided by the cap, so it is full only at top speed.
		Assert.Equal(body.velocity.magnitude / 10.0f, Level.Player.GetComponent<AudioSource>().volume, 3);

		// Once both keys are released, the speed and the footsteps both fade to almost nothing
		// within 0.2 s.
		Run("release D", "release W", "wait 0.2");
		Assert.True(body.velocity.magnitude < 0.01f);
		Assert.True(Level.Player.GetComponent<AudioSource>().volume < 0.001f);
	}

	[Fact]
	public void Aim_CursorFollowsTheMouseAndTheCharacterFacesIt()
	{
		// Pixel 160, 90 is world 0, 0, so pixel 260, 70 maps to world 100, -20, which the next two
		// asserts check.
		Run("mouse 260 70", "wait 0.1");
		Vector2 cursor = Object.FindObjectOfType<CursorController>().Position;
		Assert.Equal(100.0f, cursor.x, 3);
		Assert.Equal(-20.0f, cursor.y, 3);
		// The first child holds the character's sprite and Animator; its x scale is the facing.
		Transform character = Level.Player.GetChild(0);
		Assert.Equal(1.0f, character.localScale.x);
		Assert.Equal(0.5f, character.GetComponent<Animator>().GetFloat("Aiming"), 3);

		// Pixel 60 maps to world x -100, left of the player, so the character flips to scale -1.
		Run("mouse 60 90", "wait 0.1");
		Assert.Equal(-1.0f, character.localScale.x);
	}

	[Fact]
	public void Shoot_FiresFiveBulletsASecondWithShellsThatLand()
	{
		// Pixel 160, 0 is world 0, -90, straight below the player.
		Run("mouse 160 0", "hold Mouse0", "wait 0.25");
		// The rifle waits about 0.2 s before the first shot, so 0.25 s of holding gives exactly
		// one shot.
		Assert.Single(Level.Sounds.playedClips);
		PlasmaBullet bullet = Object.FindObjectOfType<PlasmaBullet>();
		Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.y < -90);
		// The assert relies on the player starting at y -20; the recoil pushes them upward, away
		// from a downward shot.
		Assert.True(Level.Player.position.y > -20, "the shot kicks the player back");

		// A grandchild sprite of the player becomes visible in at least one frame while firing.
		Assert.True(Seen(1, () => Level.Player.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().color.a > 0));
		// With a first shot near 0.2 s and one every 0.2 s after it, shots fall at 0.2, 0.4 … 1.2
		// within 1.25 s, which is six; five is allowed for frame rounding.
		Assert.InRange(Level.Sounds.playedClips.Count, 5, 6);
		Assert.All(Level.Sounds.playedClips, clip => Assert.Same(Level.GunShot, clip));

		Run("release Mouse0", "wait 1");
		// A second after the trigger is released, every ejected shell has landed and been removed.
		Assert.Null(Object.FindObjectOfType<BulletShell>());
	}

	[Fact]
	public void HitAndKill_BulletsKillAnEnemyThatPaysACoinAndGoesBackToItsPool()
	{
		// Directly below the player, in the line of fire of the next command.
		BasicEnemyController enemy = SpawnEnemy(0, -60);
		// Pixel 160, 30 is world 0, -60, the enemy's position, and the short burst fires one
		// bullet.
		Run("mouse 160 30", "hold Mouse0", "wait 0.25", "release Mouse0");
		Assert.True(Seen(0.4f, () => enemy.transform.GetChild(0).GetComponent<SpriteRenderer>().material.name == "White"));
		// An enemy starts at 3 health, so one bullet takes 1.
		Assert.Equal(2.0f, enemy._health.HealthAmount);
		// The hit emits 5 particles from the first effect system.
		Assert.Equal(5, Level.Particles[0].emittedCount);

		// A second burst takes the remaining 2 health.
		Run("hold Mouse0", "wait 0.25", "release Mouse0", "wait 0.5");
		Assert.Equal(BasicEnemyController.StateEnum.Dying, enemy.State);
		Assert.True(enemy.transform.GetChild(0).GetComponent<Animator>().GetBool("Dying"));
		Assert.Equal("EnemyScream", Level.Sounds.playedClips.Last().name);
		// The level started with no coins, and this kill pays exactly one.
		Assert.Equal(1, Coins);

		// Dying enemies are disabled, not destroyed, so the pool can reuse them.
		Assert.True(Seen(1.6f, () => !enemy.gameObject.activeSelf));
	}

	[Fact]
	public void EnemyAttack_HitsTheObeliskAtIntervalsThenChasesAgain()
	{
		// Placed where its path reaches the obelisk before the player.
		BasicEnemyController enemy = SpawnEnemy(0, 20);
		Run("wait 1.5");
		Assert.Equal(BasicEnemyController.StateEnum.AttackingBuilding, enemy.State);
		// The obelisk has 20 health, so this range allows one or two blows within 1.5 s.
		Assert.InRange(Level.ObeliskHealth.HealthAmount, 16.0f, 18.0f);

		// Removing the Health component takes away the building target, and the enemy returns to
		// chasing the player.
		Object.Destroy(Level.ObeliskHealth);
		Run("wait 0.6");
		Assert.Equal(BasicEnemyController.StateEnum.ChasingPlayer, enemy.State);
	}

	[Fact]
	public void PlayerHealth_BarShrinksAndDeathEndsTheGameAndTheShooting()
	{
		Level.PlayerHealth.TakeDamage(5);
		// The bar is 244 px wide at the player's full 20 health, so 15 of 20 gives 244 × 0.75 =
		// 183.
		Assert.Equal(183.0f, Level.HealthBar.rectTransform.sizeDelta.x);

		// The player is kept moving so the next asserts can show that death stops movement.
		Run("hold D", "wait 0.3");
		// 5 + 15 uses up all 20 health.
		Level.PlayerHealth.TakeDamage(15);
		Assert.True(Level.GameOverPanel.activeSelf);
		Assert.True(Level.Player.GetChild(0).GetComponent<Animator>().GetBool("Dead"));
		Vector3 at = Level.Player.position;
		// Even with the mouse held for a full second, no shot is fired and the player does not
		// move, although D is still held.
		Run("mouse 160 0", "hold Mouse0", "wait 1");
		Assert.Empty(Level.Sounds.playedClips);
		Assert.Equal(at, Level.Player.position);
	}

	[Fact]
	public void Obelisk_IsDestroyedAtZeroHealthAndTheGameIsOver()
	{
		// The obelisk has exactly 20 health, so this brings it to zero.
		Level.ObeliskHealth.TakeDamage(20);
		Assert.True(Level.GameOverPanel.activeSelf);
		Run("wait 0.6");
		// Unity's == reports a destroyed object as null; the destruction happens within 0.6 s.
		Assert.True(Level.ObeliskHealth == null);
	}

	[Fact]
	public void WaveEnd_LastKillShowsCompletedAndOpensArchitectMode()
	{
		// By 11 s, all twenty enemies of the wave have spawned.
		Run("wait 11");
		foreach(BasicEnemyController enemy in AliveEnemies())
		{
			// 10 is more than any enemy's health, so the loop kills every enemy alive.
			enemy._health.TakeDamage(10);
		}
		Run("wait 0.6");
		Assert.Equal("Wave 1 Completed", Level.InfoText.text);
		// The completion message shows first, and architect mode opens only after it.
		Assert.False(Level.ArchitectPanel.activeSelf);
		Run("wait 2");
		Assert.True(Level.ArchitectPanel.activeSelf);
		Assert.False(Level.GameFinishedPanel.activeSelf);
	}

	[Fact]
	public void ArchitectGrid_HoverClickAndClose()
	{
		OpenArchitectMode();
		RectTransform hover = Level.Architect._hoverCursorTransform;
		// Cell puts the pointer at the centre of cell 1, 2.
		Run(Cell("mouse", 1, 2), "wait 0.05");
		Assert.True(hover.gameObject.activeSelf);
		// The grid has 10 by 10 cells of 17 px, centred on 0, 0, so a cell's corner is index × 17
		// − 85. Cell 1, 2 gives −68, −51.
		Assert.Equal(new Vector2(1 * 17 - 85, 2 * 17 - 85), hover.anchoredPosition);

		Run(Cell("click", 1, 2));
		Assert.True(Level.BuildPanel.activeSelf);
		// The prices shown are wall 5, energy tower 30 and rocket tower 20.
		Assert.Equal(new[] { "5", "30", "20" }, new[] { Level.WallPriceText.text, Level.EnergyTowerPriceText.text, Level.RocketTowerPriceText.text });
		Run("button close");
		Assert.False(Level.BuildPanel.activeSelf);

		// Exactly the price of a wall.
		Level.Game.AddCoins(5);
		Build("wall", 1, 2);
		Run(Cell("click", 1, 2));
		Assert.True(Level.BuildingInfoPanel.activeSelf);
		Assert.Equal("Wall", Level.BuildingTitleText.text);
		// Selling pays half the price, rounded down: 5 gives 2, as 30 gives 15 in the sell test.
		Assert.Equal("2", Level.SellPriceText.text);
		Run("button close");
		Assert.False(Level.BuildingInfoPanel.activeSelf);
	}

	[Fact]
	public void Build_PlacesBuildingsForTheirRisingPrices()
	{
		OpenArchitectMode();
		Level.Game.AddCoins(60);
		// The 60 coins cover two rocket towers but not an energy tower afterwards.
		GameObject tower = Build("rockettower", 0, 0);
		Assert.Equal("RocketTower", tower.tag);
		// Grid cell 0, 0 sits at −85, −85; the tower is shifted half a cell to the right only.
		Assert.Equal(new Vector3(-85 + 8.5f, -85, 0), tower.transform.position);
		Assert.Equal(40, Coins);
		Build("rockettower", 1, 0);
		// The second rocket tower costs 22, not 20: 40 − 22 = 18.
		Assert.Equal(18, Coins);

		// 18 coins are below the energy tower's 30, so nothing is built.
		Run(Cell("click", 2, 0), "button energytower");
		// The Environment had one child before the first build, so the count minus one leaves just
		// the two rocket towers.
		Assert.Equal(2, Level.Environment.childCount - 1);
		Assert.True(Level.BuildPanel.activeSelf);
	}

	[Fact]
	public void Sell_RemovesTheBuildingAndPaysItsPrice()
	{
		OpenArchitectMode();
		Level.Game.AddCoins(30);
		// The corner cell at the far end of the grid.
		GameObject tower = Build("energytower", 9, 9);
		Run(Cell("click", 9, 9), "button sell", "wait 0.05");
		Assert.True(tower == null);
		// 30 coins were all spent on the tower, and selling refunds half of 30.
		Assert.Equal(15, Coins);
	}

	[Fact]
	public void Continue_ClosesArchitectModeAndStartsTheNextWave()
	{
		// Let the first wave start before the game moves into architect mode.
		Run("wait 2.1");
		OpenArchitectMode();
		Run("button continue", "wait 0.05");
		Assert.False(Level.ArchitectPanel.activeSelf);
		Assert.Equal("Wave 2", Level.InfoText.text);
		// OpenArchitectMode turned player control off, and continuing turns it back on.
		Assert.True(Level.Player.GetComponent<PlayerShooting>().enabled);
		Run("wait 2");
		// After the new banner's 2 s, the second wave is running at index 1.
		Assert.Equal(1, Singleton<WaveManager>.Instance.WaveIndex);
	}

	[Fact]
	public void Energy_GrowsFromTheObeliskAndEachEnergyTower()
	{
		Run("wait 2");
		float energy = Singleton<EnergyManager>.Instance.GetEnergy();
		// Energy grows by about 5 a second, so about 10 after 2 s.
		Assert.InRange(energy, 10.0f, 10.1f);
		// The bar is 244 px at 100 energy, i.e. 2.44 px per unit, so 10 energy gives about 24 px.
		Assert.InRange(Level.EnergyBar.rectTransform.sizeDelta.x, 24.0f, 2.44f * energy);

		OpenArchitectMode();
		Level.Game.AddCoins(30);
		Build("energytower", 0, 0);
		Run("wait 2");
		// With one energy tower, 2 s adds about 20, twice the obelisk's rate alone.
		Assert.InRange(Singleton<EnergyManager>.Instance.GetEnergy() - energy, 20.0f, 20.4f);
	}

	[Fact]
	public void RocketTowers_FireAtAnEnemyInRangeAndTheExplosionDamagesIt()
	{
		OpenArchitectMode();
		Level.Game.AddCoins(20);
		GameObject tower = Build("rockettower", 0, 4);
		// 30 units to the tower's right; with its movement switched off, the enemy stays in range.
		BasicEnemyController enemy = SpawnEnemy(tower.transform.position.x + 30, tower.transform.position.y);
		enemy._enemyMovement.enabled = false;
		Run("wait 1.05");
		Assert.NotNull(Object.FindObjectOfType<Rocket>());
		// About 1.05 s of growth alone would give roughly 5.25, so the launch has drained some
		// energy.
		Assert.InRange(Singleton<EnergyManager>.Instance.GetEnergy(), 4.0f, 5.0f);

		Run("wait 5");
		// The explosion's two effect systems emit 23 particles between them.
		Assert.Equal(23, Level.Particles[1].emittedCount + Level.Particles[2].emittedCount);
		Assert.True(enemy._health.HealthAmount < 3.0f);
	}

	[Fact]
	public void BuildingsDestroyed_WallWearsDownAndItsCellIsFreed()
	{
		OpenArchitectMode();
		Level.Game.AddCoins(10);
		// A wall has 20 health: two hits of 10 bring it to zero.
		GameObject wall = Build("wall", 8, 8);
		Health health = wall.GetComponent<Health>();
		health.TakeDamage(10);
		// At half health, the wall shows the second of its wear sprites.
		Assert.Equal("Wall1", wall.GetComponent<SpriteRenderer>().sprite.name);

		health.TakeDamage(10);
		Run("wait 0.6");
		Assert.True(wall == null);
		Run(Cell("click", 8, 8));
		// The cell offers a build again, so destroying the wall freed it in the grid.
		Assert.True(Level.BuildPanel.activeSelf);
		// With the only wall gone, the wall price is back to its base of 5.
		Assert.Equal("5", Level.WallPriceText.text);
	}

	[Fact]
	public void HudLabels_ShowTheWaveAndTheCoins()
	{
		// The HUD shows wave 1 before the first wave has begun.
		Assert.Equal("wave 1", Level.WaveText.text);
		Level.Game.AddCoins(7);
		// The first call starts wave index 0 and the second starts index 1, which the HUD shows as
		// wave 2.
		Singleton<WaveManager>.Instance.StartWave();
		Singleton<WaveManager>.Instance.StartWave();
		Run("wait 0.05");
		Assert.Equal("wave 2", Level.WaveText.text);
		Assert.Equal("7", Level.MoneyText.text);
	}

	[Fact]
	public void Restart_LoadsTheLevelAfresh()
	{
		GameManager oldGame = Level.Game;
		// This takes all 20 health, which ends the game and shows the restart button.
		Level.PlayerHealth.TakeDamage(20);
		Run("button restart", "wait 0.05");
		// Restarting reloads the level, so the old GameManager is destroyed and compares equal to
		// null.
		Assert.True(oldGame == null);
		// Level.Game now points to the new manager.
		Assert.Same(Level.Game, Singleton<GameManager>.Instance);
		Assert.False(Level.GameOverPanel.activeSelf);
		Assert.Equal(20.0f, Level.PlayerHealth.HealthAmount);
		Run("wait 2.1");
		Assert.NotEmpty(AliveEnemies());
		Assert.Equal("", Errors.ToString());
	}

	[Fact]
	public void Coins_AppearAndArePickedUpByThePlayerOrWhenTheirTimeEnds()
	{
		CoinManager coins = Singleton<CoinManager>.Instance;
		// The first coin is placed at the player's position and the second well away from it.
		coins.SpawnAtPos(new Vector2(0, -20));
		coins.SpawnAtPos(new Vector2(100, 50));
		// The coins are children of the manager in spawn order.
		Coin touched = coins.transform.GetChild(0).GetComponent<Coin>(), left = coins.transform.GetChild(1).GetComponent<Coin>();
		Assert.Equal("CoinAppear", left._animator.stateName);
		Run("wait 0.6");
		// The coin under the player has been picked up within 0.6 s.
		Assert.False(touched.gameObject.activeSelf);
		Assert.True(left.gameObject.activeSelf);
		Run("wait 5");
		// A coin left alone disappears on its own within about 5.6 s.
		Assert.False(left.gameObject.activeSelf);
	}

	[Fact]
	public void SceneVisuals_SortPulseAndFillTheFloor()
	{
		Run("wait 0.1");
		SpriteRenderer obelisk = Level.ObeliskHealth.GetComponent<SpriteRenderer>(), player = Level.Player.GetChild(0).GetComponent<SpriteRenderer>();
		// Lower in the scene draws in front, so the player, south of the obelisk, has the higher
		// order.
		Assert.True(player.sortingOrder > obelisk.sortingOrder, "the player stands in front of the obelisk");
		Assert.NotEqual(Color.white, obelisk.color);
		// The obelisk's light has the same colour as its sprite tint.
		Assert.Equal(obelisk.color, Level.ObeliskHealth.GetComponent<Light>().color);
		// The quad is scaled to the 320 × 180 px screen.
		Assert.Equal(new Vector3(320, 180, 1), Object.FindObjectOfType<FullscreenQuad>().transform.localScale);
		Assert.Equal(CameraClearFlags.Depth, Object.FindObjectOfType<StayForeverCamera>().camera.clearFlags);
	}

	[Fact]
	public void ColourHelpers_ConvertThroughHueSaturationAndValue()
	{
		// ColorWithValue sets the largest channel and keeps hue and saturation, so white at value
		// 0.5 becomes mid grey.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), new Color(1, 1, 1).ColorWithValue(0.5f));
		Assert.Equal(new Color(1, 1, 1), new Color(0.4f, 0.4f, 0.4f).ColorWithValue(1));
		Assert.Equal(new Color(0.6f, 0.6f, 0.6f), new Color(0.6f, 0.6f, 0.6f).SaturatedColor(0));
		// Grey has hue 0, so full saturation gives dark red 0.5, 0, 0, and value 1 then makes it
		// pure red.
		Assert.Equal(new Color(1, 0, 0), new Color(0.5f, 0.5f, 0.5f).SaturatedColor(1).ColorWithValue(1));

		float h, s, v;
		// Red 1 and green 0.5 put the hue halfway from red toward yellow, at 30 degrees.
		ExtensionMethods.RGBToHSV(new Color(1, 0.5f, 0), out h, out s, out v);
		Assert.Equal(new[] { 30.0f, 1, 1 }, new[] { h, s, v });
		// 570 degrees wraps to 210, a blue between cyan and blue.
		Assert.Equal(new Color(0, 0.5f, 1), ExtensionMethods.HSVToRGB(210 + 360, 1, 1));
		// Hue 0, saturation 0.5 and value 1, taken to value 0.4, scale every channel by 0.4.
		Assert.Equal(new Color(0.4f, 0.2f, 0.2f), new Color(1, 0.5f, 0.5f).ColorWithValue(0.4f));
	}

	[Fact]
	public void MapGrid_HoldsFlagsAndResizesKeepingWhatFits()
	{
		MapManager map = Object.FindObjectOfType<MapManager>();
		// Setting 2, 3 but not 3, 2 shows that x and y are not swapped.
		map.SetGridData(2, 3, true);
		map.SetGridData(9, 9, true);
		Assert.True(map.GetGridData(2, 3));
		Assert.False(map.GetGridData(3, 2));

		map._gridSizeX = 5;
		map._gridSizeY = 12;
		// After the resize to 5 by 12, flags inside both sizes are kept, new cells start false,
		// and 9, 9 falls outside the x range.
		map.CheckGridSize();
		Assert.True(map.GetGridData(2, 3));
		Assert.False(map.GetGridData(4, 11));
		Assert.Throws<System.IndexOutOfRangeException>(() => map.GetGridData(9, 9));
	}
}
