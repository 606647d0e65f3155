using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The objects of the game's two scenes, built through the engine stand-in as Unity builds them
/// from the scene files: the home menu (build index 0) and the match (build index 1). Art and
/// sound are blank placeholders known by name.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These are the lane centres on x. Index i lines up the lane zone, the enemy spawn, the ShineN
	/// object and both lane shines of the same lane.
	/// </summary>
	static readonly float[] lanes = { -232, -114, 5, 115, 236 };

	/// <summary>
	/// A new object starts as a root in Host's list; SetParent takes it out of that list and hangs
	/// it under the parent.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
	{
		GameObject g = new GameObject(name) { tag = tag };
		if (parent != null)
		{
			g.transform.SetParent(parent.transform);
		}
		g.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
		return g;
	}

	static void Common()
	{
		Make("Main Camera", null, 0, 0, "MainCamera").AddComponent<Camera>();
		Make("EventSystem").AddComponent<EventSystem>();
	}

	public static void Menu()
	{
		Common();
		GameObject home = Make("HomeManager");
		home.AddComponent<AudioSource>().clip = new AudioClip("click");
		HomeManager menu = home.AddComponent<HomeManager>();
		menu.soundBtn = Make("SoundBtn", home).AddComponent<Image>();
		menu.musicbtn = Make("MusicBtn", home).AddComponent<Image>();
		menu.sOn = new Sprite("sOn");
		menu.Soff = new Sprite("Soff");
		menu.mOn = new Sprite("mOn");
		menu.mOff = new Sprite("mOff");
	}

	public static void Match()
	{
		Common();
		// Prefabs sit under an inactive holder, so that only their copies run.
		GameObject prefabs = Make("Prefabs");
		prefabs.SetActive(false);
		Make("UICanvas");
		// The finish zones come before the lanes, so that a tap over a zone finds the lane.
		Zone("FinishPlayer", null, 0, -530, 600, 80, "FinishPlayer");
		Zone("FinishEnemy", null, 0, 490, 600, 80, "FinishEnemy");
		// A tap at (5, -530) lies in FinishPlayer (|5| * 2 < 600, 0 < 80) and in the middle lane
		// (0 < 100, 1060 < 1100). Raycast keeps the collider made last, so the lane wins.
		GameObject field = Make("BattleField");
		foreach (float x in lanes)
		{
			Zone("Lane", field, x, 0, 100, 1100, "ground");
		}
		foreach (float x in lanes)
		{
			// Spawn points sit at y 550, the top edge of the 1100-tall lanes.
			Make("EnemySpawn", field, x, 550);
		}
		for (int i = 0; i < lanes.Length; i++)
		{
			// There is one ShineN root per lane, 1 to 5, each with a Shine animator and a Sheeps
			// child holding that lane's BattleManager.
			GameObject shine = Make("Shine" + (i + 1), null, lanes[i]);
			Make("Shine", shine).AddComponent<Animator>();
			Make("Sheeps", shine).AddComponent<BattleManager>();
		}
		foreach (string container in new[] { "PlayerShineContainer", "EnemyShineContainer" })
		{
			// The player and enemy containers each get a Shines child with five lane shines.
			GameObject shines = Make("Shines", Make(container));
			foreach (float x in lanes)
			{
				Make("LaneShine", shines, x).AddComponent<Animator>();
			}
		}

		Make("GameManager").AddComponent<GameManager>().handAnim = Make("HandAnim");
		Make("GlobalValue").AddComponent<GlobalValue>();
		GameObject uiObject = Make("UIManager");
		uiObject.AddComponent<AudioSource>().clip = new AudioClip("click");
		UIManager ui = uiObject.AddComponent<UIManager>();
		ui.pauseCan = Make("PauseCanvas");
		ui.winCanvas = Make("WinCanvas");
		ui.looseCanvas = Make("LooseCanvas");
		ui.pauseCan.SetActive(false);
		ui.winCanvas.SetActive(false);
		ui.looseCanvas.SetActive(false);
		// The prefab itself stays active and only its holder is not, so a copy made by
		// Instantiate, which starts as a root, is active at once.
		ui.emojiPrefab = Make("Emoji", prefabs);
		ui.emojiPrefab.AddComponent<Image>();
		ui.emojiParent = Make("EmojiParent");
		ui.emojiSprite = new[] { new Sprite("smile"), new Sprite("angry"), new Sprite("cry") };

		GameObject comparison = Make("Comparison", prefabs);
		Make("BlackWeight", comparison).AddComponent<Text>();
		Make("WhiteWeight", comparison).AddComponent<Text>();
		Resources.Add("Comparison", comparison);
		GameObject lifeText = Make("LifeText", prefabs);
		lifeText.AddComponent<Text>();
		Resources.Add("LifeText", lifeText);
		Resources.Add("NiceUi", Make("NiceUi", prefabs));

		// The player's side sits at y -600, below the lanes, and the enemy's is mirrored at y 600.
		GameObject player = Make("PlayerManager", null, 0, -600);
		PlayerManager pm = player.AddComponent<PlayerManager>();
		player.AddComponent<AudioSource>();
		pm.sheepReadyClip = new AudioClip("sheepReady");
		pm.lifeHuntingClip = new AudioClip("lifeHunting");
		pm.looseClip = new AudioClip("loose");
		Bars(player, out pm.lifeRed, out pm.ps);
		pm.battleSheepContainer = Make("PlayerSheepContainer");
		pm.parentCreator = Make("ParentCreator", player);
		pm.whiteSheep = Numbered();
		// These are the prefab creator and three creators under ParentCreator at y 0, 120 and 240;
		// the player's start with no sheep sprite.
		pm.creator = Creator("Creator", prefabs, 0, null);
		pm.creator1 = Creator("Creator1", pm.parentCreator, 0, null);
		pm.creator2 = Creator("Creator2", pm.parentCreator, 120, null);
		pm.creator3 = Creator("Creator3", pm.parentCreator, 240, null);
		pm.shineAnimImg = new Sprite("shine");
		pm.profileArray = new[] { new Sprite("profile1"), new Sprite("profile2") };
		// Player sheep get a positive velocityValue and enemy sheep a negative one.
		pm.sheepPrefab1 = Sheep(prefabs, 1, "SheepPlayer", 0.5f);
		pm.sheepPrefab2 = Sheep(prefabs, 2, "SheepPlayer", 0.5f);
		pm.sheepPrefab3 = Sheep(prefabs, 3, "SheepPlayer", 0.5f);
		pm.sheepPrefab4 = Sheep(prefabs, 4, "SheepPlayer", 0.5f);
		pm.sheephint1 = Make("Hint1", prefabs);
		pm.sheephint2 = Make("Hint2", prefabs);
		pm.sheephint3 = Make("Hint3", prefabs);
		pm.sheephint4 = Make("Hint4", prefabs);

		GameObject enemy = Make("EnemyManager", null, 0, 600);
		EnemyManager em = enemy.AddComponent<EnemyManager>();
		enemy.AddComponent<AudioSource>();
		em.lifeHuntingClip = new AudioClip("lifeHunting");
		em.winClip = new AudioClip("win");
		Bars(enemy, out em.lifeRed, out em.ps);
		em.battleSheepContainer = Make("EnemySheepContainer");
		em.parentCreator = Make("ParentCreator", enemy);
		em.blackSheeps = Numbered();
		em.creator = Creator("Creator", prefabs, 0, null);
		// The enemy has one creator besides the prefab, and it shows blackSheeps[0].
		em.creator1 = Creator("Creator1", em.parentCreator, 0, em.blackSheeps[0]);
		em.shineAnimImg = new Sprite("shine");
		em.profileArray = new[] { new Sprite("profile3"), new Sprite("profile4") };
		em.sheepPrefab1 = Sheep(prefabs, 1, "SheepEnemy", -0.5f);
		em.sheepPrefab2 = Sheep(prefabs, 2, "SheepEnemy", -0.5f);
		em.sheepPrefab3 = Sheep(prefabs, 3, "SheepEnemy", -0.5f);
		em.sheepPrefab4 = Sheep(prefabs, 4, "SheepEnemy", -0.5f);
	}

	static void Zone(string name, GameObject parent, float x, float y, float width, float height, string tag)
	{
		// Zones are trigger boxes, so an overlap sends trigger messages rather than collision
		// ones.
		BoxCollider2D box = Make(name, parent, x, y, tag).AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = true;
	}

	// The life bar with its text, the profile picture, the red warning and the particle marker.
	static void Bars(GameObject owner, out Image lifeRed, out ParticleSystem ps)
	{
		GameObject bg = Make("bg", owner);
		GameObject life = Make("Life", bg);
		life.AddComponent<Image>();
		Make("LifeValue", life).AddComponent<Text>();
		Make("ProfilePic", bg).AddComponent<Image>();
		lifeRed = Make("LifeRed", owner).AddComponent<Image>();
		lifeRed.gameObject.AddComponent<Animator>().enabled = false;
		ps = Make("Particles", owner).AddComponent<ParticleSystem>();
	}

	static Sprite[] Numbered()
	{
		// Each call makes new sprites, so the player and enemy arrays share names but no objects.
		return new[] { new Sprite("1"), new Sprite("2"), new Sprite("3"), new Sprite("4") };
	}

	// A creator: its frame, the ready mark (hidden until charged), the fill and the next sheep.
	static GameObject Creator(string name, GameObject parent, float y, Sprite sheep)
	{
		GameObject creator = Make(name, parent, 0, y);
		creator.AddComponent<Image>();
		GameObject ready = Make("Ready", creator);
		ready.AddComponent<Image>();
		ready.SetActive(false);
		GameObject fill = Make("Fill", creator);
		fill.AddComponent<Image>();
		fill.AddComponent<Animator>().enabled = false;
		Make("Sheep", creator).AddComponent<Image>().sprite = sheep;
		return creator;
	}

	// Sheep n weighs 10 n and moves at velocity; its box is narrower than a lane.
	static GameObject Sheep(GameObject prefabs, int n, string tag, float velocity)
	{
		GameObject sheep = Make(tag + n, prefabs, 0, 0, tag);
		// Mass is 10 n: sheep 1 weighs 10 and sheep 4 weighs 40.
		sheep.AddComponent<Rigidbody2D>().mass = 10 * n;
		// Boxes overlap when |dx| * 2 < 100 + 60, that is |dx| < 80. Lanes are about 118 apart, so
		// a sheep centred on its lane touches no neighbouring lane.
		sheep.AddComponent<BoxCollider2D>().size = new Vector2(60, 60);
		SheepController controller = sheep.AddComponent<SheepController>();
		controller.velocityValue = velocity;
		controller.startClip = new AudioClip("start");
		controller.hitClip = new AudioClip("hit");
		controller.superClip = new AudioClip("super");
		sheep.AddComponent<Animator>().enabled = false;
		sheep.AddComponent<AudioSource>();
		Make("CloudAnim", sheep).AddComponent<Animator>().enabled = false;
		return sheep;
	}
}
