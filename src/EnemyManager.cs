/*
 * Spawns sheep into one of five lanes and tracks a life bar. A creator tile charges over about
 * four seconds. Once charged, it launches its sheep into the lane the player tapped, or into a
 * random free lane if none was tapped. Update does three jobs each frame: it eases the life bar
 * toward lifeValue and calls GameWin near zero, turns taps into a lane choice, and advances the
 * charge. CreatorUpdate spawns the sheep, builds a new creator and rolls the next sheep type,
 * using SetRandomPos when no lane was chosen. Lane fullness comes from the isfullb flags on the
 * scene's GlobalValue, and EnemyPointDecrease is the public way to deal damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EnemyManager : MonoBehaviour
{
	public ParticleSystem ps;
	public GameObject battleSheepContainer;
	public GameObject parentCreator;
	public GameObject creator;
	public GameObject creator1;
	/// <summary>
	/// Lane object inside EnemyShineContainer whose Animator gets the "hit" trigger when a sheep is
	/// launched into that lane.
	/// </summary>
	GameObject currentShine;
	/// <summary>
	/// Prefab of the sheep to launch next; Update fills it from the creator's sprite name and
	/// CreatorUpdate clears it after each spawn.
	/// </summary>
	public GameObject current;
	/// <summary>
	/// Fill image (second child of the creator) whose fillAmount shows the charge from 0 to 1.
	/// </summary>
	Image animImage;
	/// <summary>
	/// True once the charge has reached 1, so a tap or the delayed coroutine may launch the sheep.
	/// </summary>
	bool isReadySheep;
	/// <summary>
	/// Set when a free lane is tapped before the charge is done, so the sheep launches there the
	/// moment it is ready.
	/// </summary>
	bool isHited;
	/// <summary>
	/// Charge progress; it grows by deltaTime / 4, so a full charge takes about four seconds.
	/// </summary>
	float t;
	public Sprite[] blackSheeps;
	public Sprite shineAnimImg;
	public GameObject sheepPrefab1, sheepPrefab2, sheepPrefab3, sheepPrefab4;
	public Image lifeRed;
	/// <summary>
	/// Chosen lane; x is one of -232, -114, 5, 115 or 236, and a zero vector means no lane is
	/// chosen.
	/// </summary>
	Vector3 createPos;
	Image life;
	Text lifeTxt;
	/// <summary>
	/// Life points, clamped at 0 below; the bar's target fill is lifeValue / 100.
	/// </summary>
	float lifeValue;

	/// <summary>
	/// Parent for the spawned sheep: the second child of the chosen lane's Shine object.
	/// </summary>
	GameObject currentBattleField;

	Image profilePic;
	public Sprite[] profileArray;
	AudioSource au;
	public AudioClip lifeHuntingClip;
	public AudioClip winClip;

	/// <summary>
	/// Together with startPosPs, places the particle system at x 690 at full life, moving left by
	/// up to 525 as life drops to 0.
	/// </summary>
	float distance = 525f;
	float startPosPs = 690f;
	void Awake()
	{
		// Set in Awake so the value is in place before Start writes it into the label.
		lifeValue = 100;
		
	}

	void Start()
	{
		
		isReadySheep = false;

		// Creator layout used throughout: child 0 is shown when charged, child 1 is the charge
		// fill, and child 2 holds the sprite that names the sheep type.
		animImage = creator1.transform.GetChild(1).GetComponent<Image>();
		animImage.fillAmount = 0f;
		t = 0;

		life = transform.Find("bg").transform.Find("Life").gameObject.GetComponent<Image>();
		lifeTxt = life.transform.GetChild(0).GetComponent<Text>();
		lifeTxt.text = "" + lifeValue;

		profilePic = transform.Find("bg").transform.Find("ProfilePic").GetComponent<Image>();
		profilePic.sprite = profileArray[Random.Range(0, profileArray.Length)];
		au = GetComponent<AudioSource>();

	    // Starts the particle system at its full-life position.
	    ps.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(startPosPs,6);
	}

	void SetUpProfile()
	{
		
	}
	void PlayClip(AudioClip clip)
	{
		// Sound plays only while the shared sound switch is on and an AudioSource was found.
		if (GlobalValue.isSound && au != null)
		{
			
			au.clip = clip;
			au.Play();
		}
	}
	void Update()
	{
		// Lerp with 5 * deltaTime closes only part of the gap each frame, so the fill approaches 0
		// without reaching it; that is why the win check uses the 0.001 threshold.
		if (life.fillAmount != lifeValue / 100)
		{
			life.fillAmount = Mathf.Lerp(life.fillAmount, lifeValue / 100, 5f * Time.deltaTime);
			if (life.fillAmount <= 0.001 && GameManager.mystate == GameManager.State.Playing)
			{
				FindObjectOfType<UIManager>().GameWin();
				PlayClip(winClip);

			}
		}

		// On release with no UI element selected, the zero-direction raycast picks the collider
		// under the pointer. Ground tiles give their own x; a tapped sheep gives the x of its
		// grandparent lane.
		if (GameManager.mystate == GameManager.State.Playing)
			if (Input.GetMouseButtonUp(0) && !EventSystem.current.currentSelectedGameObject)
			{
				RaycastHit2D hitInfo = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
				if (hitInfo && hitInfo.collider != null)
				{
					if (hitInfo.collider.gameObject.tag == "ground" || hitInfo.collider.gameObject.tag == "sPlayer" || hitInfo.collider.gameObject.tag == "sEnemy")
					{
						if (hitInfo.collider.gameObject.tag == "ground")
						{
							createPos = new Vector2(hitInfo.collider.gameObject.GetComponent<RectTransform>().anchoredPosition.x, -520f);
						}
						else
						{
							createPos = new Vector2(hitInfo.collider.gameObject.transform.parent.transform.parent.GetComponent<RectTransform>().anchoredPosition.x, -520f);

						}
						// The x is cast to int, which truncates toward zero, so an anchored x of
						// -232.7 still matches this lane.
						if ((int)createPos.x == -232)
						{
							
							// Tapping a full lane clears the choice and does nothing else.
							if (FindObjectOfType<GlobalValue>().isfullb1)
							{
								createPos = Vector3.zero;
							}
							else
							{
								currentBattleField = GameObject.Find("Shine1").transform.GetChild(1).gameObject;
								currentShine = GameObject.Find("EnemyShineContainer").transform.GetChild(0).transform.GetChild(0).gameObject;
								// The y of 550 places the launched sheep at y 490, because
								// CreatorUpdate subtracts 60.
								createPos = new Vector2(-232, 550f);

								if (isReadySheep)
									CreatorUpdate();
								else
									isHited = true;

							}

						}
						else if ((int)createPos.x == -114)
						{

							if (FindObjectOfType<GlobalValue>().isfullb2)
							{
								createPos = Vector3.zero;
							}
							else
							{
								currentBattleField = GameObject.Find("Shine2").transform.GetChild(1).gameObject;
								currentShine = GameObject.Find("EnemyShineContainer").transform.GetChild(0).transform.GetChild(1).gameObject;
								createPos = new Vector2(-114, 550f);
								if (isReadySheep)
									CreatorUpdate();
								else
									isHited = true;
							}
						}
						else if ((int)createPos.x == 5)
						{

							if (FindObjectOfType<GlobalValue>().isfullb3)
							{
								createPos = Vector3.zero;
							}
							else
							{
								currentBattleField = GameObject.Find("Shine3").transform.GetChild(1).gameObject;
								currentShine = GameObject.Find("EnemyShineContainer").transform.GetChild(0).transform.GetChild(2).gameObject;
								createPos = new Vector2(5, 550f);
								if (isReadySheep)
									CreatorUpdate();
								else
									isHited = true;
							}

						}
						else if ((int)createPos.x == 115)
						{

							if (FindObjectOfType<GlobalValue>().isfullb4)
							{
								createPos = Vector3.zero;
							}
							else
							{
								currentBattleField = GameObject.Find("Shine4").transform.GetChild(1).gameObject;
								currentShine = GameObject.Find("EnemyShineContainer").transform.GetChild(0).transform.GetChild(3).gameObject;
								createPos = new Vector2(115, 550f);
								if (isReadySheep)
									CreatorUpdate();
								else
									isHited = true;
							}

						}
						else if ((int)createPos.x == 236)
						{

							if (FindObjectOfType<GlobalValue>().isfullb5)
							{
								createPos = Vector3.zero;
							}
							else
							{
								currentBattleField = GameObject.Find("Shine5").transform.GetChild(1).gameObject;
								currentShine = GameObject.Find("EnemyShineContainer").transform.GetChild(0).transform.GetChild(4).gameObject;
								createPos = new Vector2(236f, 550f);
								if (isReadySheep)
									CreatorUpdate();
								else
									isHited = true;
							}

						}
					}
				}
			}
		// With the fill below 1, the charge advances. At 60 fps t rises by about 0.0042 a frame,
		// reaching 1 after about 240 frames. It then marks the sheep ready, swaps in the shine
		// sprite, starts its Animator and shows child 0. If a lane was already tapped, the sheep
		// launches there; otherwise, while playing, a launch at a random lane is scheduled 1 to 4
		// seconds later.
		if (animImage != null && animImage.fillAmount < 1)
		{
			t += Time.deltaTime / 4f;
			animImage.fillAmount = t;
			if (t >= 1)
			{

				isReadySheep = true;
				animImage.fillAmount = 1;
				animImage.sprite = shineAnimImg;
				animImage.gameObject.GetComponent<Animator>().enabled = true;
				creator1.transform.GetChild(0).gameObject.SetActive(true);
				if (isHited)
					CreatorUpdate();
				else if (GameManager.mystate == GameManager.State.Playing)
					StartCoroutine(CreatorUpdateCo(Random.Range(1.0f, 4.0f)));
			}
		}


		// Picks the prefab from the creator sprite's name "1" to "4"; if the name matches none,
		// current stays null and the check repeats next frame.
		if (current == null && creator1 != null)
		{
			if (creator1.transform.GetChild(2).GetComponent<Image>().sprite.name == "1")
			{
				current = sheepPrefab1;

			}
			else if (creator1.transform.GetChild(2).GetComponent<Image>().sprite.name == "2")
			{
				current = sheepPrefab2;

			}
			else if (creator1.transform.GetChild(2).GetComponent<Image>().sprite.name == "3")
			{
				current = sheepPrefab3;
			}
			else if (creator1.transform.GetChild(2).GetComponent<Image>().sprite.name == "4")
			{

				current = sheepPrefab4;
			}

		}

	}
	/// <summary>
	/// Launches the charged sheep into the chosen lane, then replaces the creator with a fresh,
	/// uncharged one carrying a newly rolled sheep type.
	/// </summary>
	void CreatorUpdate()
	{
		GlobalValue lanes = FindObjectOfType<GlobalValue>();
		// With no lane chosen and all five lanes full, the charged sheep is held and offered again
		// 1 to 4 seconds later.
		if (createPos.x == 0 && lanes.isfullb1 && lanes.isfullb2 && lanes.isfullb3 && lanes.isfullb4 && lanes.isfullb5)
		{
			StartCoroutine(CreatorUpdateCo(Random.Range(1.0f, 4.0f)));
			return;
		}

		// Flags are cleared before spawning, so a coroutine that finishes later finds isReadySheep
		// false and does nothing.
		isHited = false;
		isReadySheep = false;
		GameObject battleSheep = Instantiate(current);
		// Only a zero x, meaning no tapped lane, enters here, and every path inside ends in
		// SetRandomPos. That call also sets currentBattleField and currentShine.
		if (createPos.x == 0)
		{
			if (createPos.x == -232 && FindObjectOfType<GlobalValue>().isfullb1)
			{
				createPos = SetRandomPos();
			}
			else if (createPos.x == -114 && FindObjectOfType<GlobalValue>().isfullb2)
			{

				createPos = SetRandomPos();

			}
			else if (createPos.x == 5 && FindObjectOfType<GlobalValue>().isfullb3)
			{
				createPos = SetRandomPos();
			}
			else if (createPos.x == 115 && FindObjectOfType<GlobalValue>().isfullb4)
			{

				createPos = SetRandomPos();

			}
			else if (createPos.x == 236 && FindObjectOfType<GlobalValue>().isfullb5)
			{

				createPos = SetRandomPos();

			}
			else
			{

				createPos = SetRandomPos();

			}
		}

		// SetParent keeps world transform by default, so the scale is reset to one under the new
		// UI parent.
		battleSheep.transform.SetParent(currentBattleField.transform);
		battleSheep.transform.localScale = Vector3.one;
		currentShine.GetComponent<Animator>().SetTrigger("hit");
		// For a tapped lane createPos.y is 550, giving a local y of 490.
		battleSheep.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, createPos.y - 60f);
		createPos = Vector3.zero;
		battleSheep.GetComponent<Animator>().enabled = true;
		isReadySheep = false;

		// The old creator is destroyed and a fresh copy of the creator prefab starts charging from
		// zero.
		Destroy(creator1);

		creator1 = Instantiate(creator);
		animImage = creator1.transform.GetChild(1).GetComponent<Image>();
		t = 0;
		animImage.fillAmount = 0;
		// Weighted roll from 0–29: 0–9 gives type 0 and 10–19 gives type 1 (a third each), 20–24
		// gives type 2 and 25–29 gives type 3 (a sixth each). blackSheeps needs at least four
		// sprites.
		int randomValue = Random.Range(0, 30);
		if (randomValue < 10)
		{
			randomValue = 0;
		}
		else if (randomValue < 20)
		{
			randomValue = 1;
		}
		else if (randomValue < 25)
		{
			randomValue = 2;
		}
		else
		{
			randomValue = 3;
		}
		creator1.transform.GetChild(2).GetComponent<Image>().sprite = blackSheeps[randomValue];
		creator1.transform.SetParent(parentCreator.transform);

		creator1.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		creator1.transform.localScale = new Vector2(1, 1);

		createPos = Vector3.zero;
		// Clearing current lets Update pick the prefab that matches the new sprite on the next
		// frame.
		current = null;
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so children 5 to 9 of BattleField are
	/// drawn, and their anchored x decides the lane. Besides returning the position, this also
	/// writes createPos, currentBattleField and currentShine.
	/// </summary>
	Vector3 SetRandomPos()
	{
			createPos = GameObject.Find("BattleField").transform.GetChild(Random.Range(5, 10)).gameObject.GetComponent<RectTransform>().anchoredPosition;
			// Keeps redrawing while the drawn lane is full; CreatorUpdate holds the sheep while all
			// five are full, so a free lane is always drawn.
			while ((int)createPos.x == -232 && FindObjectOfType<GlobalValue>().isfullb1 ||
				(int)createPos.x == -114 && FindObjectOfType<GlobalValue>().isfullb2 ||
				(int)createPos.x == 5 && FindObjectOfType<GlobalValue>().isfullb3 || 
				(int)createPos.x == 115 && FindObjectOfType<GlobalValue>().isfullb4 ||
				(int)createPos.x == 236 && FindObjectOfType<GlobalValue>().isfullb5)
		{
				createPos = GameObject.Find("BattleField").transform.GetChild(Random.Range(5, 10)).gameObject.GetComponent<RectTransform>().anchoredPosition;
			}
			// Maps the drawn x to the lane's Shine parent and shine animator, the same way tap
			// handling does.
			if ((int)createPos.x == -232 )
			{
				currentBattleField = GameObject.Find("Shine1").transform.GetChild(1).gameObject;
				currentShine = GameObject.Find("EnemyShineContainer").transform.GetChild(0).transform.GetChild(0).gameObject;
			}
			else if ((int) createPos.x == -114)
			{

				currentBattleField = GameObject.Find("Shine2").transform.GetChild(1).gameObject;
				currentShine = GameObject.Find("EnemyShineContainer").transform.GetChild(0).transform.GetChild(1).gameObject;
			}
			else if ((int) createPos.x ==5)
			{
				currentBattleField = GameObject.Find("Shine3").transform.GetChild(1).gameObject;
				currentShine = GameObject.Find("EnemyShineContainer").transform.GetChild(0).transform.GetChild(2).gameObject;
			}
			else if ((int) createPos.x == 115)
			{

				currentBattleField = GameObject.Find("Shine4").transform.GetChild(1).gameObject;
				currentShine = GameObject.Find("EnemyShineContainer").transform.GetChild(0).transform.GetChild(3).gameObject;
			}
			else if ((int) createPos.x == 236)
			{
				currentBattleField = GameObject.Find("Shine5").transform.GetChild(1).gameObject;
				currentShine = GameObject.Find("EnemyShineContainer").transform.GetChild(0).transform.GetChild(4).gameObject;
			}
		
		return createPos;
	}
	/// <summary>
	/// After the wait it launches only if the sheep is still charged, so it does nothing when a tap
	/// already launched it.
	/// </summary>
	IEnumerator CreatorUpdateCo(float time)
	{
		yield return new WaitForSeconds(time);
		if (isReadySheep)
		{
			CreatorUpdate();
		}
	}

	/// <summary>
	/// Subtracts mass from life, clamps at 0, updates the label and starts the red warning
	/// animation at 25 or below. It then shows a floating "-mass" text from the LifeText resource,
	/// removed after 1.5 seconds, and moves the particle system.
	/// </summary>
	public void EnemyPointDecrease(int mass)
	{
		ps.Play();
		lifeValue -= mass;
		if (lifeValue <= 0)
		{
			lifeValue = 0;
		}
		lifeTxt.text = "" + lifeValue;
		if(lifeValue <= 25 && !lifeRed.GetComponent<Animator>().enabled)
		{
			lifeRed.GetComponent<Animator>().enabled = true;
		}

		GameObject lifeHuntingTxt = Instantiate(Resources.Load("LifeText")) as GameObject;
		lifeHuntingTxt.transform.SetParent(transform.Find("bg").transform);
		lifeHuntingTxt.transform.localScale = Vector3.one;
		lifeHuntingTxt.GetComponent<Text>().text = "-" + mass.ToString();
		Destroy(lifeHuntingTxt, 1.5f);

		PlayClip(lifeHuntingClip);
		// Example: at lifeValue 60 the x is 690 − (40 / 100) × 525 = 480.
		ps.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(startPosPs- ((100 - lifeValue) / 100) * distance, 6);
	}

}
