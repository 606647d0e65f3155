/*
 * Checks the match scene's input and flow: the first tap that starts play, the charge hint, the
 * creator queue, full lanes, the opponent's choice of lane and its timing, pause, restart, home
 * and back, and emoji. Each test starts with Game.Match, drives the scene with typed commands and
 * reads public state. The tap x positions -232, -114, 5, 115 and 236 fall on lanes 1 to 5, as the
 * lane each test then inspects shows. Waits stand for game time, so the checks that bracket a
 * timer use a short wait and then a longer one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
	static Animator Shine(string container, int lane)
	{
		// The container's first child holds one Animator per lane, in lane order, so lane n is
		// found at index n - 1.
		return GameObject.Find(container).transform.GetChild(0).GetChild(lane - 1).GetComponent<Animator>();
	}

	[Fact]
	public void TheFirstTapOnALaneStartsPlayAndRemovesTheHand()
	{
		Game.Match();
		GameObject hand = GameObject.Find("HandAnim");
		// This tap lies on no lane, so play does not start and the hand stays.
		Game.Run("tap -295 -530");
		Assert.Equal(GameManager.State.NotStarted, GameManager.mystate);
		Assert.True(hand != null);
		Game.Run("tap -114 0");
		Assert.Equal(GameManager.State.Playing, GameManager.mystate);
		Assert.True(hand == null);
	}

	[Fact]
	public void ATapWhileChargingShowsTheHintAndSendsOnceCharged()
	{
		Game.Match();
		Game.Run("tap 115 0");
		Transform hint = GameObject.Find("PlayerSheepContainer").transform.GetChild(0);
		// The hint takes the tap's x and a fixed y of -485.
		Assert.Equal(new Vector2(115, -485).ToString(), hint.GetComponent<RectTransform>().anchoredPosition.ToString());
		Assert.Equal("a", GameObject.Find("Shine4").transform.GetChild(0).GetComponent<Animator>().trigger);
		Assert.Null(Game.Sheep(4, "Player"));
		// Four seconds is enough for the charge to finish; the sheep is then sent and the hint is
		// destroyed.
		Game.Run("wait 4");
		Assert.NotNull(Game.Sheep(4, "Player"));
		Assert.True(hint == null);
	}

	[Fact]
	public void AReadyCreatorSendsItsSheepAndTheQueueMovesUp()
	{
		Game.Match();
		// After 8.5 s the first creator is charged, which plays sheepReady and activates its first
		// child.
		Game.Run("tap -232 0", "wait 8.5");
		PlayerManager player = Game.Find<PlayerManager>();
		Assert.Equal("sheepReady", player.GetComponent<AudioSource>().played.name);
		Assert.True(player.creator1.transform.GetChild(0).gameObject.activeSelf);
		GameObject first = player.creator1, second = player.creator2, third = player.creator3;
		// The name of the creator's sprite is its kind, and the sheep's mass is ten times that: a
		// sprite named "3" gives 30.
		string kind = first.transform.GetChild(2).GetComponent<Image>().sprite.name;

		Game.Run("tap 236 0");
		GameObject sheep = Game.Sheep(5, "Player");
		Assert.Equal(float.Parse(kind) * 10, sheep.GetComponent<Rigidbody2D>().mass);
		Assert.Equal(-530, sheep.GetComponent<RectTransform>().anchoredPosition.y);
		// Each fade goes on from the alpha the creator had in its last slot.
		Assert.InRange(player.creator1.GetComponent<Image>().color.a, 190 / 255f, 1);
		Assert.InRange(player.creator2.GetComponent<Image>().color.a, 150 / 255f, 190 / 255f);
		// The queue moves up. The sent creator is destroyed, the other two shift down one slot,
		// and a new Creator3 starts small, between y 300 and 360.
		Assert.True(first == null);
		Assert.Same(second, player.creator1);
		Assert.Same(third, player.creator2);
		Assert.Equal("Creator3", player.creator3.name);
		Assert.InRange(player.creator3.GetComponent<RectTransform>().anchoredPosition.y, 300, 360);
		Assert.InRange(player.creator3.transform.localScale.x, 0, 0.2f);
		// A fill near zero shows that the next creator begins charging from empty.
		Assert.InRange(player.creator1.transform.GetChild(1).GetComponent<Image>().fillAmount, 0, 0.01f);
		Game.Run("wait 2");
		// Two seconds later the new creator has settled near y 240 and a scale of 0.8.
		Assert.InRange(player.creator3.GetComponent<RectTransform>().anchoredPosition.y, 240, 241);
		Assert.InRange(player.creator3.transform.localScale.x, 0.79f, 0.8f);
	}

	[Fact]
	public void AFullLaneRefusesTheTap()
	{
		Game.Match();
		Game.Find<GlobalValue>().isfullw2 = true;
		Game.Run("tap -114 0", "wait 4.5");
		Assert.Equal("Disable", Shine("PlayerShineContainer", 2).trigger);
		Assert.Null(Game.Sheep(2, "Player"));
		// Zero children means no hint was placed either.
		Assert.Equal(0, GameObject.Find("PlayerSheepContainer").transform.childCount);
	}

	[Fact]
	public void TheOpponentServesTheTappedLaneOnceCharged()
	{
		Game.Match();
		EnemyManager enemy = Game.Find<EnemyManager>();
		GameObject creator = enemy.creator1;
		Game.Run("tap 5 0", "wait 3.8");
		// At 3.8 s the opponent has not sent a sheep; by 4.1 s it has sent one into the tapped
		// lane 3, near the top, at y 480 to 490.
		Assert.Null(Game.Sheep(3, "Enemy"));
		Game.Run("wait 0.3");
		GameObject sheep = Game.Sheep(3, "Enemy");
		Assert.InRange(sheep.GetComponent<RectTransform>().anchoredPosition.y, 480, 490);
		Assert.Equal("hit", Shine("EnemyShineContainer", 3).trigger);
		Assert.True(creator == null);
		// The replacement creator shows one of the opponent's sheep sprites.
		Assert.Contains(enemy.creator1.transform.GetChild(2).GetComponent<Image>().sprite, enemy.blackSheeps);
	}

	[Fact]
	public void WithNoLaneTappedTheOpponentSendsToAFreeLaneOneToFourSecondsAfterCharging()
	{
		Game.Match();
		GlobalValue lanes = Game.Find<GlobalValue>();
		// Lane 3 is left as the opponent's only free lane, and the tap goes to lane 1, which is
		// full for the opponent.
		lanes.isfullb1 = lanes.isfullb2 = lanes.isfullb4 = lanes.isfullb5 = true;
		// Charged about 3.85 s after the tap.
		Game.Run("tap -232 0", "wait 4.7");
		Assert.Null(Game.Sheep(1, "Enemy"));
		Assert.Null(Game.Sheep(3, "Enemy"));
		// Charged at about 3.85 s, the opponent must wait at least 1 s, so nothing has arrived at
		// 4.7 s. It sends at 7.85 s at the latest, before 8.1 s.
		Game.Run("wait 3.4");
		Assert.NotNull(Game.Sheep(3, "Enemy"));
		Assert.Equal("hit", Shine("EnemyShineContainer", 3).trigger);
	}

	[Fact]
	public void WithAllFiveLanesFullTheOpponentHoldsItsSheepUntilOneFrees()
	{
		Game.Match();
		GlobalValue lanes = Game.Find<GlobalValue>();
		lanes.isfullb1 = lanes.isfullb2 = lanes.isfullb3 = lanes.isfullb4 = lanes.isfullb5 = true;
		Game.Run("tap -232 0", "wait 8.1");
		Assert.DoesNotContain(Object.FindObjectsOfType<SheepController>(), s => s.tag.EndsWith("Enemy"));
		// Freeing lane 5 leaves it the only choice, so the held sheep must go there within 4.1 s.
		lanes.isfullb5 = false;
		Game.Run("wait 4.1");
		Assert.NotNull(Game.Sheep(5, "Enemy"));
	}

	[Fact]
	public void PauseStopsTimeAndResumesToTheStateBeforeIt()
	{
		Game.Match();
		string output = Game.Output(() => Game.Run("click OnPauseClick"));
		Assert.Contains("Interstitial ad shown", output);
		Assert.True(Game.Find<UIManager>().pauseCan.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Game.Run("click OnResumeClick");
		// Resuming before any tap returns to NotStarted, the state held before the pause.
		Assert.Equal(GameManager.State.NotStarted, GameManager.mystate);
		Assert.False(Game.Find<UIManager>().pauseCan.activeSelf);

		Game.Run("tap 5 0", "wait 5", "key escape");
		Assert.Equal(GameManager.State.Pause, GameManager.mystate);
		RectTransform sheep = Game.Sheep(3, "Player").GetComponent<RectTransform>();
		float y = sheep.anchoredPosition.y;
		Game.Run("wait 1");
		// With time scale 0, the sheep does not move during the second of waiting.
		Assert.Equal(y, sheep.anchoredPosition.y);
		Game.Run("click OnResumeClick");
		Assert.Equal(GameManager.State.Playing, GameManager.mystate);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void RestartReloadsTheMatch()
	{
		Game.Match();
		Game.Run("tap 5 0", "wait 4.5");
		Game.Find<PlayerManager>().PlayerPointDecrease(30);
		Game.Run("click OnRestartClick", "wait 0.1");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(GameManager.State.NotStarted, GameManager.mystate);
		Assert.Equal("100", Game.Find<PlayerManager>().transform.Find("bg").Find("Life").GetChild(0).GetComponent<Text>().text);
		Assert.Empty(Object.FindObjectsOfType<SheepController>());
	}

	[Fact]
	public void HomeAndBackFreezeTheSheepAndLoadTheMenu()
	{
		Game.Match();
		// The sheep are checked at 0.4 s, when they are already frozen but the menu is not yet
		// loaded; it loads by 0.6 s.
		Game.Run("tap 5 0", "wait 4.5", "click OnPauseClick", "click OnHomeClick", "wait 0.4");
		Assert.Equal(RigidbodyConstraints2D.FreezeAll, Game.Sheep(3, "Player").GetComponent<Rigidbody2D>().constraints);
		Game.Run("wait 0.2");
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

		Game.Run("click OnPlay", "wait 0.6", "tap 5 0", "wait 4.5", "click OnBackClick", "wait 0.4");
		Assert.Equal(RigidbodyConstraints2D.FreezeAll, Game.Sheep(3, "Player").GetComponent<Rigidbody2D>().constraints);
		Game.Run("wait 0.2");
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void AnEmojiShowsForTwoAndAHalfSeconds()
	{
		Game.Match();
		Game.Run("click OnEmojiShow 1");
		Transform parent = Game.Find<UIManager>().emojiParent.transform;
		Assert.Equal("angry", parent.GetChild(0).GetComponent<Image>().sprite.name);
		Game.Run("wait 2.4");
		Assert.Equal(1, parent.childCount);
		// The emoji is removed between 2.4 s and 2.6 s.
		Game.Run("wait 0.2");
		Assert.Equal(0, parent.childCount);
	}
}
