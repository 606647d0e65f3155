/*
 * Checks the match's battle rules: how sheep meet and push in a lane, how weights are compared,
 * the damage a sheep deals at the far finish, the life limits, when sheep leave a lane, the NiceUi
 * badge, and winning and losing. Each test starts a fresh match with Game.Match. It then either
 * plays through typed commands ("tap x y", "wait seconds", "click handler") or places sheep
 * directly with Put, and reads the public fields of the managers and controllers. The engine's
 * static state carries over from one test to the next, so every test must begin with Game.Match.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
	// Puts a copy of the player's (white) or the opponent's sheep n into a lane, as the managers
	// send one, already in play.
	static SheepController Put(bool white, int n, int lane, float y)
	{
		PlayerManager p = Game.Find<PlayerManager>();
		EnemyManager e = Game.Find<EnemyManager>();
		// n is a kind from 1 to 4 and picks prefab n - 1, so any other value throws
		// IndexOutOfRangeException.
		GameObject[] prefabs = white ? new[] { p.sheepPrefab1, p.sheepPrefab2, p.sheepPrefab3, p.sheepPrefab4 } : new[] { e.sheepPrefab1, e.sheepPrefab2, e.sheepPrefab3, e.sheepPrefab4 };
		GameObject sheep = UnityEngine.Object.Instantiate(prefabs[n - 1]);
		sheep.transform.SetParent(Game.Lane(lane));
		sheep.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, y);
		// The tag is set here because Put bypasses the managers, and Game.Sheep finds sheep only
		// by a tag ending in Player or Enemy.
		sheep.tag = white ? "sPlayer" : "sEnemy";
		return sheep.GetComponent<SheepController>();
	}

	static Text LifeText(Component manager)
	{
		// Find returns null for a missing child, so a wrong path fails with a
		// NullReferenceException rather than an assertion.
		return manager.transform.Find("bg").Find("Life").GetChild(0).GetComponent<Text>();
	}

	[Fact]
	public void SheepThatMeetInALaneReportTheirWeightAndTheHeavierSidePushes()
	{
		Game.Match();
		// x = 5 taps lane 3. Waiting 14.5 s lets both sides send a sheep into that lane and lets
		// the two meet.
		Game.Run("tap 5 0", "wait 14.5");
		SheepController white = Game.Sheep(3, "Player").GetComponent<SheepController>();
		SheepController black = Game.Sheep(3, "Enemy").GetComponent<SheepController>();
		Assert.Equal(("sPlayer", "sEnemy"), (white.tag, black.tag));
		Assert.True(white.isHited && black.isHited);
		Assert.Equal(("hit", "hit"), (white.GetComponent<Animator>().trigger, black.GetComponent<Animator>().trigger));
		BattleManager battle = Game.Lane(3).GetComponent<BattleManager>();
		float w = white.GetComponent<Rigidbody2D>().mass, b = black.GetComponent<Rigidbody2D>().mass;
		Assert.Equal((w, b), (battle.whiteSheepWeight, battle.blackSheepWeight));
		// Both sheep get the same push, signed toward the loser: for masses of 40 and 10 the push
		// is 0.35, and with the masses swapped it is -0.35.
		float push = w > b ? 0.35f : w < b ? -0.35f : 0;
		Assert.Equal((push, push), (white.velocityValue, black.velocityValue));
	}

	[Theory]
	[InlineData(4, 1, 0.35f)]
	[InlineData(1, 4, -0.35f)]
	[InlineData(2, 2, 0f)]
	public void TheHeavierSideMovesTheHitSheepItsWayAndATieStopsThem(int white, int black, float push)
	{
		Game.Match();
		// The two sheep start 100 units apart in lane 2, close enough to meet within half a
		// second.
		SheepController w = Put(true, white, 2, -100), b = Put(false, black, 2, 0);
		Game.Run("wait 0.5");
		Assert.Equal((push, push), (w.velocityValue, b.velocityValue));
	}

	[Fact]
	public void SixHitSheepShowTheComparisonOnTheFirstUntilTheWeightIsReset()
	{
		Game.Match();
		SheepController[] sheep = new SheepController[6];
		for (int i = 0; i < 6; i++)
		{
			// Even i gives white and odd i gives black, at y = -500, -300, -100, 100, 300 and 500.
			// Only sheep[0] starts out not hit.
			sheep[i] = Put(i % 2 == 0, 1, 4, i * 200 - 500);
			sheep[i].isHited = i > 0;
		}
		BattleManager battle = Game.Lane(4).GetComponent<BattleManager>();
		battle.CheckForWeight("white", 10, sheep[0]);
		// No panel appears because the reporting sheep[0] is not hit yet, but its 10 is still
		// counted, as the "10" below shows.
		Assert.Null(sheep[0].transform.Find("Comparison(Clone)"));

		sheep[0].isHited = true;
		battle.CheckForWeight("black", 30, sheep[1]);
		Transform panel = sheep[0].transform.Find("Comparison(Clone)");
		Assert.Equal(("30", "10"), (panel.GetChild(0).GetComponent<Text>().text, panel.GetChild(1).GetComponent<Text>().text));
		battle.CheckForWeight("white", 10, sheep[2]);
		// The white total accumulates: the first call's 10 plus this 10 gives 20.
		Assert.Equal("20", panel.GetChild(1).GetComponent<Text>().text);

		battle.ResetWeight();
		Game.Run("wait 0.1");
		Assert.Equal((0f, 0f), (battle.whiteSheepWeight, battle.blackSheepWeight));
		// The destroyed panel compares equal to null only through Unity's object equality, which
		// is why Assert.True is used here rather than Assert.Null.
		Assert.True(panel == null);
	}

	[Fact]
	public void ASheepReachingTheFarFinishTakesHalfItsMassFromThatSide()
	{
		Game.Match();
		GlobalValue lanes = Game.Find<GlobalValue>();
		// Full for the opponent, so its sheep keep out of the lane.
		lanes.isfullb2 = true;
		Game.Run("tap -114 0", "wait 23.5");
		EnemyManager enemy = Game.Find<EnemyManager>();
		GameObject sheep = Game.Sheep(2, "Player");
		// The cast binds to the mass before the division, so this is integer division: a mass of
		// 30 gives 15, and a mass of 10 gives 5.
		int damage = (int)sheep.GetComponent<Rigidbody2D>().mass / 2;
		Transform bg = enemy.transform.Find("bg");
		Assert.Equal("" + (100 - damage), LifeText(enemy).text);
		Assert.Equal("-" + damage, bg.Find("LifeText(Clone)").GetComponent<Text>().text);
		// The marker stands at x 690 at full life and moves 525 over 100 points. A damage of 15
		// gives 690 - 78.75 = 611.25, and zero life gives 165.
		Assert.Equal(690 - damage / 100f * 525, enemy.ps.GetComponent<RectTransform>().anchoredPosition.x, 3);

		Game.Run("wait 4");
		Assert.True(sheep == null);
		Assert.False(lanes.isfullb2);
		Assert.Null(bg.Find("LifeText(Clone)"));
		// The upper bound of 99 means the opponent has also scored on the player by this point.
		Assert.InRange(int.Parse(LifeText(Game.Find<PlayerManager>()).text), 0, 99);
	}

	[Fact]
	public void LifeStopsAtZeroAndTheWarningStartsAtTwentyFive()
	{
		Game.Match();
		Game.Run("wait 0.1");
		PlayerManager player = Game.Find<PlayerManager>();
		EnemyManager enemy = Game.Find<EnemyManager>();
		// The casts in the first tuple give the array a single element type, so both sides run the
		// same checks.
		foreach ((Action<int> decrease, Component manager, Image warning, ParticleSystem marker) in new[] { ((Action<int>)player.PlayerPointDecrease, (Component)player, player.lifeRed, player.ps), (enemy.EnemyPointDecrease, enemy, enemy.lifeRed, enemy.ps) })
		{
			decrease(74);
			Assert.False(warning.GetComponent<Animator>().enabled);
			decrease(1);
			Assert.True(warning.GetComponent<Animator>().enabled);
			// 100 - 74 - 1 - 40 would be -15, but the life shown stops at "0" and the marker stops
			// at 165.
			decrease(40);
			Assert.Equal("0", LifeText(manager).text);
			Assert.Equal(165, marker.GetComponent<RectTransform>().anchoredPosition.x, 3);
		}
	}

	[Fact]
	public void ASheepLeavesPlayOnlyOutOfTheFarSideOfTheOppositeFinish()
	{
		Game.Match();
		// Each sheep is placed just inside a finish, at y 490 or y -530.
		SheepController backFromEnemy = Put(true, 1, 1, 490), upOutOfEnemy = Put(false, 1, 5, 490);
		SheepController backFromPlayer = Put(false, 1, 2, -530), downOutOfPlayer = Put(true, 1, 4, -530);
		backFromEnemy.velocityValue = -0.5f;
		upOutOfEnemy.velocityValue = 0.5f;
		backFromPlayer.velocityValue = 0.5f;
		// Since a heavier white's push is positive, positive velocity moves a sheep toward the
		// top. The sheep expected to leave move outward past their finish; the others move back
		// inward.
		downOutOfPlayer.velocityValue = -0.5f;
		Game.Run("wait 0.2");
		GlobalValue lanes = Game.Find<GlobalValue>();
		Assert.True(lanes.isfullb1 && lanes.isfullb5 && lanes.isfullw2 && lanes.isfullw4);
		Game.Run("wait 2");
		// Removed and remaining sheep alike have freed their lanes, as the next assertion checks.
		Assert.True(backFromEnemy && backFromPlayer);
		Assert.False(upOutOfEnemy || downOutOfPlayer);
		Assert.False(lanes.isfullb1 || lanes.isfullb5 || lanes.isfullw2 || lanes.isfullw4);
	}

	[Fact]
	public void ThePushingSheepAtTheOpponentsFinishShowsNiceUiUntilItLeaves()
	{
		Game.Match();
		Put(false, 1, 3, 520);
		// A white kind-4 sheep 50 units below a black kind-1 sheep touches it at once and, being
		// heavier, becomes the pushing one.
		SheepController white = Put(true, 4, 3, 470);
		Game.Run("wait 0.2");
		Assert.True(white.isLast);
		GameObject nice = GameObject.Find("NiceUi3");
		Assert.Equal(GameObject.Find("UICanvas").transform, nice.transform.parent);
		Assert.Equal(-56, nice.GetComponent<RectTransform>().anchoredPosition.x);
		Assert.Equal("super", white.GetComponent<AudioSource>().played.name);
		Game.Run("wait 3");
		Assert.True(nice == null && white == null);
	}

	[Fact]
	public void TheOpponentsPusherThroughThePlayersFinishRemovesItsOwnLanesNiceUi()
	{
		Game.Match();
		foreach (string name in new[] { "NiceUi1", "NiceUi2" })
		{
			// Both badges are created by hand so the test can tell that only lane 2's badge is
			// removed.
			GameObject nice = UnityEngine.Object.Instantiate(Resources.Load("NiceUi")) as GameObject;
			nice.name = name;
			nice.transform.SetParent(GameObject.Find("UICanvas").transform);
		}
		Put(true, 1, 2, -560);
		SheepController black = Put(false, 4, 2, -510);
		Game.Run("wait 0.2");
		Assert.True(black.isLast);
		Game.Run("wait 3");
		Assert.True(black == null);
		Assert.Null(GameObject.Find("NiceUi2"));
		Assert.NotNull(GameObject.Find("NiceUi1"));
	}

	[Fact]
	public void TheOpponentsLifeRunningDownWinsWithOneAd()
	{
		Game.Match();
		Game.Run("tap 5 0");
		EnemyManager enemy = Game.Find<EnemyManager>();
		UIManager ui = Game.Find<UIManager>();
		string output = Game.Output(() =>
		{
			enemy.EnemyPointDecrease(100);
			Game.Run("wait 2");
			// This repeats the win call; Assert.Single below checks that the ad shows only once
			// across the whole sequence.
			ui.GameWin();
		});
		Assert.Equal(GameManager.State.Win, GameManager.mystate);
		Assert.True(ui.winCanvas.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("win", enemy.GetComponent<AudioSource>().played.name);
		Assert.Single(Regex.Matches(output, "Interstitial ad shown"));

		Game.Run("click OnRestartClick", "wait 0.1");
		Assert.Equal((GameManager.State.NotStarted, 1f), (GameManager.mystate, Time.timeScale));
		// The UIManager is looked up again because the restart reloads the scene.
		Assert.False(Game.Find<UIManager>().winCanvas.activeSelf);
	}

	[Fact]
	public void ThePlayersLifeRunningDownLosesTheMatch()
	{
		Game.Match();
		Game.Run("tap 5 0");
		PlayerManager player = Game.Find<PlayerManager>();
		Assert.Contains("Interstitial ad shown", Game.Output(() =>
		{
			player.PlayerPointDecrease(100);
			Game.Run("wait 2");
		}));
		Assert.Equal(GameManager.State.Loose, GameManager.mystate);
		Assert.True(Game.Find<UIManager>().looseCanvas.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("loose", player.GetComponent<AudioSource>().played.name);

		Game.Run("click OnHomeClick", "wait 0.6");
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
	}
}
