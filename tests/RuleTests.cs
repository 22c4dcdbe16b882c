// The rules, branches and error paths that the jobs rest on.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// These tests check the rules and edge cases behind the jobs in JobTests.
/// </summary>
public class RuleTests : LevelTest
{
	[Fact]
	public void Health_StopsAtZeroAndReportsOnlyRealChanges()
	{
		List<float> reported = new List<float>();
		// The event passes the new amount, and only when the amount changes.
		Level.PlayerHealth.HealthDidChangeEvent += reported.Add;
		Level.PlayerHealth.TakeDamage(0);
		Level.PlayerHealth.TakeDamage(15);
		Level.PlayerHealth.TakeDamage(10);
		Level.PlayerHealth.TakeDamage(1);
		// A damage of 0 reports nothing, 10 stops at zero instead of −5, and the final 1 at zero
		// changes nothing, so it reports nothing.
		Assert.Equal(new[] { 5.0f, 0.0f }, reported);

		Level.PlayerHealth.Reset();
		Assert.Equal(20.0f, Level.PlayerHealth.HealthAmount);
		// Reset restores the full 20 without raising the event.
		Assert.Equal(2, reported.Count);
	}

	[Fact]
	public void Enemy_BulletCountsBeforeTheOtherMasksAndTheDyingIgnoreContacts()
	{
		BasicEnemyController enemy = SpawnEnemy(0, -60);
		// The bullet now also matches the building mask.
		enemy._buildingsAndWallsLayerMask = enemy._bulletsLayerMask;
		Run("mouse 160 30", "hold Mouse0", "wait 0.25", "release Mouse0", "wait 0.4");
		Assert.Equal(2.0f, enemy._health.HealthAmount);
		// The bullet still does its damage, and the enemy goes on chasing rather than attacking a
		// building, so the bullet check comes first.
		Assert.Equal(BasicEnemyController.StateEnum.ChasingPlayer, enemy.State);

		enemy._health.TakeDamage(2);
		// With the enemy dying and placed on the player, it must not attack.
		enemy.transform.position = Level.Player.position;
		Run("wait 1");
		Assert.Equal(BasicEnemyController.StateEnum.Dying, enemy.State);
		Assert.Equal(20.0f, Level.PlayerHealth.HealthAmount);
	}

	[Fact]
	public void EnemyAttack_GivesUpWhenTheTargetIsTooFar()
	{
		// 16 units below a player at y −20 is close enough for an attack.
		BasicEnemyController enemy = SpawnEnemy(0, -36);
		Run("wait 1.5");
		Assert.Equal(BasicEnemyController.StateEnum.AttackingPlayer, enemy.State);
		Assert.True(Level.PlayerHealth.HealthAmount < 20.0f);

		// Moved far beyond attack range.
		Level.Player.position = new Vector3(100, -20, 0);
		Run("wait 1.05");
		Assert.Equal(BasicEnemyController.StateEnum.ChasingPlayer, enemy.State);
	}

	[Fact]
	public void PlayerMovement_CapsSpeedAndUsesTheMovingFrictionWhileKeysAreHeld()
	{
		// One physics step a frame.
		Engine.frameTime = Time.fixedDeltaTime;
		Rigidbody2D body = Level.Player.GetComponent<Rigidbody2D>();
		Run("hold D", "wait 0.2");
		// The cap holds the speed at exactly 10.
		Assert.Equal(10.0f, body.velocity.x, 3);

		Run("hold A", "wait 0.02");
		// Opposite keys cancel out, but holding them still uses the moving friction: 9 / 10 keeps
		// 90 % over 0.02 s.
		Assert.Equal(9.0f, body.velocity.x, 3);
		Run("release A", "release D", "wait 0.02");
		// Released keys use the stronger friction: 3.6 / 9 keeps only 40 %.
		Assert.Equal(3.6f, body.velocity.x, 3);
	}

	[Fact]
	public void PlasmaRifle_WaitsBeforeTheFirstShotAndBulletsVanishOffScreenOrOnASolidObject()
	{
		// Pixel 0, 90 is world −160, 0, so the shot flies left across open ground.
		Run("mouse 0 90", "hold Mouse0", "wait 0.2");
		Assert.Empty(Level.Sounds.playedClips);
		Run("wait 0.05", "release Mouse0");
		Assert.Single(Level.Sounds.playedClips);
		Assert.NotNull(Object.FindObjectOfType<PlasmaBullet>());

		Run("wait 1.9");
		Assert.Null(Object.FindObjectOfType<PlasmaBullet>());
		// The bullet left the screen and was removed without a hit effect.
		Assert.Equal(0, Level.Particles[0].emittedCount);

		// Pixel 160, 170 is world 0, 80, straight up; the bullet meets a solid object within 0.2 s
		// and emits the 5 hit particles.
		Run("mouse 160 170", "wait 0.05", "hold Mouse0", "wait 0.02", "release Mouse0", "wait 0.2");
		Assert.Null(Object.FindObjectOfType<PlasmaBullet>());
		Assert.Equal(5, Level.Particles[0].emittedCount);
	}

	[Fact]
	public void Architect_CentreCellsAndCellsOffTheGridCannotBePicked()
	{
		OpenArchitectMode();
		// Cells 3, 2 and 6, 7 are blocked, and −1 and 10 are off the 10-cell grid; none of them
		// shows the hover or the build panel.
		foreach(string command in new[] { Cell("click", 3, 2), Cell("click", 6, 7), Cell("click", -1, 0), Cell("click", 0, 10) })
		{
			Run(command);
			Assert.False(Level.Architect._hoverCursorTransform.gameObject.activeSelf);
			Assert.False(Level.BuildPanel.activeSelf);
		}
		// Cell 2, 7 is next to the blocked area and can be picked.
		Run(Cell("click", 2, 7));
		Assert.True(Level.BuildPanel.activeSelf);
	}

	[Fact]
	public void Coins_NeverGoBelowZero()
	{
		Level.Game.AddCoins(3);
		Level.Game.RemoveCoins(5);
		// Removing 5 from 3 stops at 0 instead of going to −2.
		Assert.Equal(0, Coins);
	}

	[Fact]
	public void Waves_GrowAndSpawnFasterEachWave()
	{
		Run("wait 10.1");
		// The first wave has spawned its twenty in about 10 s.
		Assert.Equal(20, AliveEnemies().Count);
		Singleton<WaveManager>.Instance.StartWave();
		Run("wait 5.7");
		Assert.False(Singleton<WaveManager>.Instance.IsWaveOver());
		Run("wait 0.2");
		// The second wave finishes spawning between 5.7 and 5.9 s.
		Assert.True(Singleton<WaveManager>.Instance.IsWaveOver());
		// No enemy has died, so the pool holds the first wave's 20 plus 30 new ones.
		Assert.Equal(50, Level.Enemies.childCount);
	}

	[Fact]
	public void WaveEnd_TheLastWaveFinishesTheGameUnlessItIsOver()
	{
		// This makes the first wave the last one.
		Level.Game._waveCount = 1;
		Run("wait 10.1");
		foreach(BasicEnemyController enemy in AliveEnemies())
		{
			enemy._health.TakeDamage(10);
		}
		Assert.True(Level.GameFinishedPanel.activeSelf);
		Run("wait 3");
		// Finishing the game does not open architect mode.
		Assert.False(Level.ArchitectPanel.activeSelf);

		Level.Game._gameFinishedPanel.SetActive(false);
		Level.PlayerHealth.TakeDamage(20);
		// Once the game is over, finishing it shows nothing.
		Level.Game.GameFinished();
		Assert.False(Level.GameFinishedPanel.activeSelf);
	}

	[Fact]
	public void Energy_StopsAtTheMaximumAndAtZero()
	{
		EnergyManager energy = Singleton<EnergyManager>.Instance;
		energy.RemoveEnergyTower();
		Run("wait 1");
		// With a tower removed, energy still grows by about 5 a second.
		Assert.InRange(energy.GetEnergy(), 5.0f, 5.1f);

		Run("wait 20");
		Assert.Equal(100.0f, energy.GetEnergy());
		// At the maximum the bar is at its full 244 px.
		Assert.Equal(244.0f, Level.EnergyBar.rectTransform.sizeDelta.x);
		energy.DrainEnergy(150);
		// Draining 150 from 100 stops at 0.
		Assert.Equal(0.0f, energy.GetEnergy());
	}

	[Fact]
	public void Rocket_DamageFallsOffToNothingAtItsRadius()
	{
		BasicEnemyController near = SpawnEnemy(-40, 40), edge = SpawnEnemy(-100, -60);
		near._enemyMovement.enabled = edge._enemyMovement.enabled = false;
		// Both enemies are held still so that their distances to the blast stay fixed.
		Singleton<RocketManager>.Instance.SpawnRocket(new Vector3(-100, 0, 0), new Vector3(-100, 40, 0));
		Run("wait 5.1");
		// The near enemy loses 2 of its 3 health.
		Assert.Equal(1.0f, near._health.HealthAmount, 3);
		Assert.True(near.transform.position.x > -40, "the blast pushes the enemy away");
		// The edge enemy sits at the blast radius and takes no damage.
		Assert.Equal(3.0f, edge._health.HealthAmount);
	}

	[Fact]
	public void HealthSprite_ShowsTheFirstSpriteAtFullHealthAndTheLastAtZero()
	{
		OpenArchitectMode();
		Level.Game.AddCoins(5);
		GameObject wall = Build("wall", 0, 9);
		// 20 damage takes the wall to zero, and the sprite is checked in the same frame.
		wall.GetComponent<Health>().TakeDamage(20);
		Assert.Equal("Wall3", wall.GetComponent<SpriteRenderer>().sprite.name);
		// Negative damage heals the wall back to full health.
		wall.GetComponent<Health>().TakeDamage(-20);
		Assert.Equal("Wall0", wall.GetComponent<SpriteRenderer>().sprite.name);
	}
}
