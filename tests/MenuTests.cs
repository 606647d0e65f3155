/*
 * Checks the menu scene: Play's delayed load, the sound switch and its effect on the match, share,
 * rate, and quitting with escape. Effects outside the engine, such as the Java intent calls,
 * opening a page and quitting, are checked through the console text that Game.Output captures
 * while the commands run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// The store page address that the share and rate texts must contain.
	/// </summary>
	const string store = "https://play.google.com/store/apps/details?id=com.example.lanesheep&hl=en";

	[Fact]
	public void PlayClicksThenLoadsTheMatchHalfASecondLater()
	{
		Game.Menu();
		Game.Run("click OnPlay", "wait 0.4");
		Assert.Equal("click", Game.Find<HomeManager>().GetComponent<AudioSource>().played.name);
		// At 0.4 s the click has played but the menu is still loaded; the match scene takes over
		// by 0.6 s.
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Game.Run("wait 0.2");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(Game.Find<PlayerManager>());
	}

	[Fact]
	public void SoundFlipsTheButtonAndTheVolumeAndSilencesTheMatch()
	{
		Game.Menu();
		// Game.Menu set sound on, so this one click turns it off.
		Game.Run("click OnSound");
		HomeManager home = Game.Find<HomeManager>();
		Assert.False(GlobalValue.isSound);
		Assert.Equal("Soff", home.soundBtn.sprite.name);
		Assert.Equal(0, home.GetComponent<AudioSource>().volume);

		// GlobalValue.isSound is static, so it carries into the match, where the volume is 0 and
		// no sound is recorded as played.
		Game.Run("click OnPlay", "wait 0.6", "tap -232 0", "wait 4");
		Assert.Equal(0, Game.Find<UIManager>().GetComponent<AudioSource>().volume);
		Assert.Null(Game.Find<PlayerManager>().GetComponent<AudioSource>().played);
		Assert.Null(Game.Lane(1).GetChild(0).GetComponent<AudioSource>().played);
		Game.Find<EnemyManager>().EnemyPointDecrease(1);
		Assert.Null(Game.Find<EnemyManager>().GetComponent<AudioSource>().played);

		// Clicking a second time, back in the menu, restores sound, the "sOn" sprite and full
		// volume.
		Game.Run("click OnHomeClick", "wait 0.6", "click OnSound");
		Assert.True(GlobalValue.isSound);
		Assert.Equal("sOn", Game.Find<HomeManager>().soundBtn.sprite.name);
		Assert.Equal(1, Game.Find<HomeManager>().GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void ShareSendsTheDownloadTextToTheActivity()
	{
		Game.Menu();
		string output = Game.Output(() => Game.Run("click OnShare"));
		Assert.Contains("Java android.content.Intent.setAction(android.content.Intent.ACTION_SEND)", output);
		Assert.Contains("Java android.content.Intent.setType(text/plain)", output);
		Assert.Contains("putExtra(android.content.Intent.EXTRA_TEXT, Download Lane Sheep from " + store + ")", output);
		Assert.Contains("Java com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)", output);
	}

	[Fact]
	public void RateOpensTheStorePage()
	{
		Game.Menu();
		Assert.Contains("OpenURL " + store, Game.Output(() => Game.Run("click OnRate")));
	}

	[Fact]
	public void EscapeClicksThenQuitsHalfASecondLater()
	{
		Game.Menu();
		Game.Run("key escape", "wait 0.4");
		Assert.Equal("click", Game.Find<HomeManager>().GetComponent<AudioSource>().played.name);
		// Quit waits 0.5 s after the key, so at 0.4 s it has not happened yet.
		Assert.False(Host.quit);
		Assert.Contains("Application.Quit", Game.Output(() => Game.Run("wait 0.2")));
		Assert.True(Host.quit);
	}

	[Fact]
	public void ShareScoreSendsTheScoreText()
	{
		Game.Menu();
		// The score is placed inside the share text, so "42" must appear in the extra.
		string output = Game.Output(() => ShareIntent.ShareScore("42"));
		Assert.Contains("putExtra(android.content.Intent.EXTRA_TEXT, I got score 42. Beat me at " + store + ")", output);
		Assert.Contains("currentActivity.startActivity(android.content.Intent)", output);
	}
}
