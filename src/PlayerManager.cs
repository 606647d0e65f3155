/*
 * Runs the player's side of a lane battle: a queue of three creator objects, where the front one
 * charges for four seconds before its sheep can be placed. Releasing the mouse over a ground tile
 * or a sheep maps that x position to one of five lanes. If the lane is not full and the queue is
 * settled and charged, CreatorUpdate spawns the front creator's sheep there and shifts the queue;
 * otherwise a hint is shown and isHited keeps the request until the charge completes.
 * ManageCreator1-3 ease each creator into its slot and set the ready flags that gate the next
 * placement, while PlayerPointDecrease lowers the life value that Update eases the bar toward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class PlayerManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake to this component so other code can reach the player side without a
	/// search.
	/// </summary>
	public static PlayerManager instance;

	public ParticleSystem ps;
	/// <summary>
	/// creator1, creator2 and creator3 are the front, middle and back queue slots; creator is the
	/// template cloned for each new back slot, parented under parentCreator.
	/// </summary>
	public GameObject battleSheepContainer,parentCreator,creator,creator1,creator2,creator3;
	/// <summary>
	/// current is the sheep prefab matching the front creator's sprite; currentBattleField is the
	/// lane object that receives the spawned sheep.
	/// </summary>
	GameObject current,currentBattleField;

	/// <summary>
	/// The three isReadyC flags turn true once each creator reaches its slot; isReadySheep marks a
	/// finished charge; isHited records a lane click made before everything was ready.
	/// </summary>
	bool isReadyC1=true,isReadyC2=true,isReadyC3=true,isReadySheep,isHited;
	byte startingAlpha;
	/// <summary>
	/// Slot targets, back to front: alpha 150, 190, 255; y 240, 120, 0; scale 0.8, 0.9, 1. New
	/// creators enter at y 360 with scale 0.
	/// </summary>
	byte alphaCreator3=150,alphaCreator2=190,alphaCreator1=255;
	float posCreator3=240,posCreator2=120,posCreator1,startPos=360;
	float sizeCreator3=0.8f,sizeCreator2=0.9f,sizeCreator1=1,startSize;
	Image animImage;
	/// <summary>
	/// Charge progress of the front creator, from 0 to 1.
	/// </summary>
	float t;
	public Sprite[] whiteSheep;
	public Sprite shineAnimImg;
	public GameObject sheepPrefab1,sheepPrefab2,sheepPrefab3,sheepPrefab4;
	public GameObject sheephint1,sheephint2,sheephint3,sheephint4;
	public Image lifeRed;
	GameObject currentHint;
	GameObject hintObj;
	GameObject currentShine;
	Vector2 createPos;
	Image life;
	Text lifeTxt;
	/// <summary>
	/// The particle sits at x 690 at full life and moves left by up to 525 as life drops to zero.
	/// </summary>
	float distance=525,startPosPs = 690;
	/// <summary>
	/// Life on a 0-100 scale; the bar's fillAmount is this divided by 100.
	/// </summary>
	float lifeValue;
	Image profilePic;
	public Sprite[] profileArray;
	/// <summary>
	/// Alpha trackers on the 0-255 scale, kept apart from the colors because Color32 alpha is a
	/// byte.
	/// </summary>
	float currentAlpha1,currentAlpha2,currentAlpha3;
	AudioSource au;
	public AudioClip sheepReadyClip,lifeHuntingClip,looseClip;
	void Awake ()
	{
		instance = GetComponent<PlayerManager> ();
		isHited=false;
		lifeValue=100;
		SetRandomCreator(creator1);
		SetRandomCreator(creator2);
		SetRandomCreator(creator3);
		
	}
	void Start()
	{
		life=transform.Find("bg").transform.Find("Life").gameObject.GetComponent<Image>();
		lifeTxt=life.transform.GetChild(0).GetComponent<Text>();
		lifeTxt.text=""+lifeValue;
		isReadySheep=false;
		// The front creator's second child is the charge image; a fill of 0 starts a new charge.
		animImage=creator1.transform.GetChild(1).GetComponent<Image>();
		animImage.fillAmount=0;
		t=0;
		profilePic=transform.Find("bg").transform.Find("ProfilePic").GetComponent<Image>();
		profilePic.sprite=profileArray[UnityEngine.Random.Range(0,profileArray.Length)];
		au=GetComponent<AudioSource>();
		// The particle starts at the full-life position, matching the formula in
		// PlayerPointDecrease.
		ps.gameObject.GetComponent<RectTransform>().anchoredPosition=new Vector2(startPosPs,6);
	}
	void Update ()
	{
		if(life.fillAmount!=lifeValue/100)
		{
			// Lerp only approaches the target, so the near-zero threshold below detects an empty
			// bar.
			life.fillAmount=Mathf.Lerp(life.fillAmount,lifeValue/100,5*Time.deltaTime);
			if(life.fillAmount<=0.001 && GameManager.mystate==GameManager.State.Playing)
			{
				FindObjectOfType<UIManager>().GameOver();
				PlayClip(looseClip);
				
			}
		}
		// A selected UI object blocks placement, so releasing the mouse over a button does not
		// place a sheep.
		if (GameManager.mystate == GameManager.State.Playing && Input.GetMouseButtonUp (0)&& EventSystem.current.currentSelectedGameObject==null) {
			// A zero direction turns the raycast into a point test at the cursor's world position.
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
			if (hit && hit.collider!=null) {
				if (hit.collider.gameObject.tag == "ground" || hit.collider.gameObject.tag=="sPlayer" || hit.collider.gameObject.tag=="sEnemy") {
					if(hit.collider.gameObject.tag=="ground")
					{
						createPos = new Vector2 (hit.collider.gameObject.GetComponent<RectTransform> ().anchoredPosition.x, -520);
					}
					else
					{
						// A sheep is mapped to its lane through the anchored x of its collider's
						// grandparent.
						createPos = new Vector2 (hit.collider.gameObject.transform.parent.transform.parent.GetComponent<RectTransform> ().anchoredPosition.x, -520);
					}
					// The x is cast to int and matched against five lane positions; any other x
					// does nothing. Each lane branch follows the same pattern: disable the shine
					// if full, spawn if ready, otherwise remember the request and show a hint.
					if ((int)createPos.x ==-232) {
						currentBattleField=GameObject.Find("Shine1").transform.GetChild(1).gameObject;
						currentShine=GameObject.Find("PlayerShineContainer").transform.GetChild(0).transform.GetChild(0).gameObject;
						if(FindObjectOfType<GlobalValue>().isfullw1)
						{
							currentShine.GetComponent<Animator>().SetTrigger("Disable");
						}
						else if (isReadyC1 && isReadyC2 && isReadyC3 && isReadySheep) {
								isReadySheep = false;
								CreatorUpdate ();
						} else {
							isHited=true;
							createPos = new Vector2(createPos.x, -520);
							GameObject.Find("Shine1").transform.GetChild(0).GetComponent<Animator>().SetTrigger("a");
							HintUpdate();
						}

							
					} else if ((int)createPos.x ==-114) {
						currentShine=GameObject.Find("PlayerShineContainer").transform.GetChild(0).transform.GetChild(1).gameObject;
						currentBattleField=GameObject.Find("Shine2").transform.GetChild(1).gameObject;
						if(FindObjectOfType<GlobalValue>().isfullw2)
						{
							currentShine.GetComponent<Animator>().SetTrigger("Disable");
						}
						else if (isReadyC1 && isReadyC2 && isReadyC3 && isReadySheep) {
								isReadySheep = false;
								CreatorUpdate ();
						} else {
							isHited=true;
							createPos = new Vector2(createPos.x, -520);
							GameObject.Find("Shine2").transform.GetChild(0).GetComponent<Animator>().SetTrigger("a");	
							HintUpdate();
						}
							
					} else if ((int)createPos.x ==5) {
						currentShine=GameObject.Find("PlayerShineContainer").transform.GetChild(0).transform.GetChild(2).gameObject;
						currentBattleField=GameObject.Find("Shine3").transform.GetChild(1).gameObject;
						if(FindObjectOfType<GlobalValue>().isfullw3)
						{
							
							currentShine.GetComponent<Animator>().SetTrigger("Disable");
						}
						else if (isReadyC1 && isReadyC2 && isReadyC3 && isReadySheep) {
								isReadySheep = false;
								CreatorUpdate ();
						} 
						else {
							isHited=true;
							createPos = new Vector2(createPos.x, -520);
							GameObject.Find("Shine3").transform.GetChild(0).GetComponent<Animator>().SetTrigger("a");
							HintUpdate();
						}
							
					} else if ((int)createPos.x ==115) {
						currentShine=GameObject.Find("PlayerShineContainer").transform.GetChild(0).transform.GetChild(3).gameObject;
						currentBattleField=GameObject.Find("Shine4").transform.GetChild(1).gameObject;
						if(FindObjectOfType<GlobalValue>().isfullw4)
						{
							currentShine.GetComponent<Animator>().SetTrigger("Disable");
						}
						else if (isReadyC1 && isReadyC2 && isReadyC3 && isReadySheep) {
								isReadySheep = false;
								CreatorUpdate ();
						} else {
							isHited=true;
							createPos = new Vector2(createPos.x, -520);
							GameObject.Find("Shine4").transform.GetChild(0).GetComponent<Animator>().SetTrigger("a");
							HintUpdate();
						}
							
					} else if ((int)createPos.x ==236) {
						currentShine=GameObject.Find("PlayerShineContainer").transform.GetChild(0).transform.GetChild(4).gameObject;
						currentBattleField=GameObject.Find("Shine5").transform.GetChild(1).gameObject;
						if(FindObjectOfType<GlobalValue>().isfullw5)
						{
							currentShine.GetComponent<Animator>().SetTrigger("Disable");
						}
						else if (isReadyC1 && isReadyC2 && isReadyC3 && isReadySheep) {
								isReadySheep = false;
								CreatorUpdate ();
						} else {
							isHited=true;
							createPos = new Vector2(createPos.x, -520);
							GameObject.Find("Shine5").transform.GetChild(0).GetComponent<Animator>().SetTrigger("a");
							HintUpdate();
						}
							
					}
				}
			}
		}
		if(animImage!=null && animImage.fillAmount<1)
		{
			
			// Dividing by 4 makes the charge take four seconds, e.g. 240 frames at 60 fps.
			t +=Time.deltaTime/4;
			animImage.fillAmount=t;
			if(t>=1)
			{
				PlayClip(sheepReadyClip);
				animImage.fillAmount=1;
				animImage.sprite=shineAnimImg;
				animImage.gameObject.GetComponent<Animator>().enabled=true;
				creator1.transform.GetChild(0).gameObject.SetActive(true);
				
				isReadySheep=true;
				// A remembered request re-checks its lane, since it may have filled during the
				// charge; a full lane drops the hint instead of spawning.
				if(isHited)
				{
					if ((int)createPos.x ==-232) {
						if(!FindObjectOfType<GlobalValue>().isfullw1)
						{
							CreatorUpdate();
						}
						else if(currentHint!=null)
						{
							Destroy(currentHint);
						}
						
					} else if ((int)createPos.x ==-114) {
						if(!FindObjectOfType<GlobalValue>().isfullw2)
						{
							CreatorUpdate();
						}
						else if(currentHint!=null)
						{
							Destroy(currentHint);
						}
						
					} else if ((int)createPos.x ==5) {
						if(!FindObjectOfType<GlobalValue>().isfullw3)
						{
							
							CreatorUpdate();
						}
						else if(currentHint!=null)
						{
							Destroy(currentHint);
						}
						
					} else if ((int)createPos.x ==115) {
						if(!FindObjectOfType<GlobalValue>().isfullw4)
						{
							
							CreatorUpdate();
						}
						else if(currentHint!=null)
						{
							Destroy(currentHint);
						}
					} else if ((int)createPos.x ==236) {
						if(!FindObjectOfType<GlobalValue>().isfullw5)
						{
							CreatorUpdate();
						}
						else if(currentHint!=null)
						{
							Destroy(currentHint);
						}
					}

				}
			}
		}
		if (!isReadyC1) {

			ManageCreator1 ();
		}
		if (!isReadyC2) {

			ManageCreator2 ();
		}
		if (!isReadyC3) {

			ManageCreator3 ();
		}
		// This re-resolves the prefab and hint from the front creator's sprite name, which must be
		// "1" to "4". CreatorUpdate nulls current, so this runs in the same frame after a shift.
		if(current==null || hintObj==null)
		{
			if(creator1.transform.GetChild(2).GetComponent<Image>().sprite.name=="1")
			{
				current=sheepPrefab1;
				hintObj=sheephint1;

			}
			else if(creator1.transform.GetChild(2).GetComponent<Image>().sprite.name=="2")
			{
				hintObj=sheephint2;
				current=sheepPrefab2;

			}
			else if(creator1.transform.GetChild(2).GetComponent<Image>().sprite.name=="3")
			{
				hintObj=sheephint3;
				current=sheepPrefab3;

			}
			else if(creator1.transform.GetChild(2).GetComponent<Image>().sprite.name=="4")
			{
				hintObj=sheephint4;
				current=sheepPrefab4;
			}

		}
	}
	/// <summary>
	/// Requires current and currentBattleField to be set. Clearing the isReadyC flags starts the
	/// easing in ManageCreator1-3, and no placement is accepted until all three settle again.
	/// </summary>
	void CreatorUpdate(){
		if(currentShine!=null)
		{
			currentShine.GetComponent<Animator>().SetTrigger("Enable");
			currentShine=null;
		}
		isReadySheep = false;
		isHited=false;
		isReadyC1 = false;
		isReadyC2 = false;
		isReadyC3 = false;
		GameObject g = Instantiate (current);
		g.transform.SetParent (currentBattleField.transform);
		g.transform.localScale = Vector3.one;
		// With createPos.y at -520, the sheep lands at y -530 inside its lane.
		g.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, createPos.y-10f);
		g.GetComponent<Animator>().enabled=true;
		// Destroy takes effect at the end of the frame, so the slot references are shifted
		// straight after it.
		Destroy (creator1);
		if (currentHint != null) {
			Destroy (currentHint);
		}
		creator1 = creator2;
		creator2 = creator3;
		creator3 = Instantiate (creator);
		// The new front creator's fill restarts at 0, so the four-second charge begins again.
		animImage=creator1.transform.GetChild(1).GetComponent<Image>();
		t=0;
		animImage.fillAmount=0;
		SetRandomCreator (creator3);
		creator1.name = "Creator1";
		creator2.name = "Creator2";
		creator3.name = "Creator3";
		creator3.transform.SetParent (parentCreator.transform);
		creator3.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, startPos);
		creator3.transform.localScale = new Vector2 (0f, 0f);
		// The alpha trackers restart from each creator's current alpha, taken to the 0-255 scale of
		// the slot targets, so the fades continue smoothly from where they are.
		currentAlpha1=creator1.GetComponent<Image> ().color.a*255;
		currentAlpha2=creator2.GetComponent<Image> ().color.a*255;
		currentAlpha3=creator3.GetComponent<Image>().color.a*255;
		current = null;
	}

	/// <summary>
	/// Position and scale lerp at 5 per second and alpha at 10. The alpha goes to the creator and
	/// to every child, so each child needs an Image. Example: from y 120 at 50 fps each frame keeps
	/// 90% of the gap, and after 46 frames the gap drops below 1.
	/// </summary>
	void ManageCreator1()
	{
		
		if (creator1.GetComponent<RectTransform> ().anchoredPosition.y != posCreator1) {
			creator1.GetComponent<RectTransform> ().anchoredPosition = Vector2.Lerp (creator1.GetComponent<RectTransform> ().anchoredPosition, new Vector2 (0f, posCreator1), 5 * Time.deltaTime);
		}
		if (creator1.GetComponent<Image> ().color.a != alphaCreator1)
		{
			currentAlpha1=Mathf.Lerp(currentAlpha1, alphaCreator1, 10*Time.deltaTime);
			// The byte cast truncates, so a tracker at 254.9 gives alpha 254.
			creator1.GetComponent<Image> ().color = new Color32(255,255,255,(byte)currentAlpha1);
			for (int i = 0; i < creator1.transform.childCount; i++) {
				creator1.transform.GetChild (i).GetComponent<Image> ().color = new Color32(255,255,255,(byte)currentAlpha1);
			}
		}
		if (creator1.transform.localScale.x != sizeCreator1) {
			creator1.transform.localScale = Vector2.Lerp (creator1.transform.localScale, new Vector2 (sizeCreator1, sizeCreator1), 5 * Time.deltaTime);
		}
		// Only the y position decides readiness; scale and alpha may still be easing.
		if (creator1.GetComponent<RectTransform> ().anchoredPosition.y < posCreator1+1f) {
			isReadyC1 = true;
		}
	}

	/// <summary>
	/// Eases the middle creator toward its slot, in the same way as the front one.
	/// </summary>
	void ManageCreator2()
	{
		if (creator2.GetComponent<RectTransform> ().anchoredPosition.y != posCreator2) {
			creator2.GetComponent<RectTransform> ().anchoredPosition = Vector2.Lerp (creator2.GetComponent<RectTransform> ().anchoredPosition, new Vector2 (0f, posCreator2), 5 * Time.deltaTime);
		}
		if (creator2.GetComponent<Image> ().color.a != alphaCreator2)
		{
			currentAlpha2=Mathf.Lerp(currentAlpha2, alphaCreator2, 10*Time.deltaTime);
			creator2.GetComponent<Image> ().color = new Color32(255,255,255,(byte)currentAlpha2);
			for (int i = 0; i < creator2.transform.childCount; i++) {
				creator2.transform.GetChild (i).GetComponent<Image> ().color = new Color32(255,255,255,(byte)currentAlpha2);
			}
		}
		if (creator2.transform.localScale.x != sizeCreator1) {
			creator2.transform.localScale = Vector2.Lerp (creator2.transform.localScale, new Vector2 (sizeCreator2, sizeCreator2), 5 * Time.deltaTime);
		}
		if (creator2.GetComponent<RectTransform> ().anchoredPosition.y < posCreator2+1) {
			isReadyC2 = true;
		}
	}

	/// <summary>
	/// Eases the back creator from its entry point at y 360 and scale 0 into its slot.
	/// </summary>
	void ManageCreator3()
	{
		if (creator3.GetComponent<RectTransform> ().anchoredPosition.y != posCreator3) {
			creator3.GetComponent<RectTransform> ().anchoredPosition = Vector2.Lerp (creator3.GetComponent<RectTransform> ().anchoredPosition, new Vector2 (0f,posCreator3), 5 * Time.deltaTime);
		}
		if (creator3.GetComponent<Image> ().color.a != alphaCreator3)
		{
			currentAlpha3=Mathf.Lerp(currentAlpha3, alphaCreator3, 10*Time.deltaTime);
			creator3.GetComponent<Image> ().color = new Color32(255,255,255,(byte)currentAlpha3);
			for (int i = 0; i < creator3.transform.childCount; i++) {
				creator3.transform.GetChild (i).GetComponent<Image> ().color = new Color32(255,255,255,(byte)currentAlpha3);
			}
	
		}
		if (creator3.transform.localScale.x != sizeCreator3)
		{
			creator3.transform.localScale = Vector2.Lerp (creator3.transform.localScale, new Vector2 (sizeCreator3,sizeCreator3),5*Time.deltaTime);
		}
		if(creator3.GetComponent<RectTransform> ().anchoredPosition.y <posCreator3+1)
		{
			isReadyC3=true;
		}
	}
	/// <summary>
	/// Keeps at most one hint: the old one is destroyed first, and nothing is created while hintObj
	/// is still unresolved.
	/// </summary>
	void HintUpdate(){
		if(currentHint!=null)
		{
			Destroy(currentHint);
		}
		if (hintObj!=null)
		{
			currentHint = Instantiate(hintObj);
			currentHint.transform.SetParent(battleSheepContainer.transform);
			currentHint.transform.localScale=Vector3.one;

			// On a screen exactly 1440 pixels tall the hint sits at createPos; otherwise it is
			// raised by 35.
			if(Screen.height==1440)
			{
				currentHint.GetComponent<RectTransform>().anchoredPosition=new Vector2(createPos.x,createPos.y);	
			}else{
				currentHint.GetComponent<RectTransform>().anchoredPosition=new Vector2(createPos.x,createPos.y+35f);
			}
		}
		
	}
	/// <summary>
	/// Range(0, 30) returns 0-29, giving sprite 0 or 1 with a 1/3 chance each and sprite 2 or 3
	/// with 1/6 each; e.g. a roll of 22 picks index 2. whiteSheep needs at least four entries.
	/// </summary>
	void SetRandomCreator(GameObject g)// from white sheep
	{
		int value=UnityEngine.Random.Range(0, 30);
		if(value<10)
		{
			value=0;
		}else
		if (value < 20) {
			value=1;
		} else if (value < 25) {
			value=2;
		} else {
			value=3;
		}
		g.transform.GetChild (2).GetComponent<Image>().sprite=whiteSheep[value];
		
	}
	
	/// <summary>
	/// Clamps life at 0, enables the red warning animator once life is 25 or less, and shows a
	/// floating "-mass" text for 1.5 seconds. Example: life 60 moves the particle to 690 - 0.4 *
	/// 525 = 480.
	/// </summary>
	public void PlayerPointDecrease(int mass)
	{
		ps.Play();
		lifeValue -= mass;
		if (lifeValue <= 0) {
			lifeValue = 0;
		}
		lifeTxt.text=""+lifeValue;
		if (lifeValue <= 25 && lifeRed.GetComponent<Animator>().enabled!=true) {
			lifeRed.GetComponent<Animator> ().enabled = true;
		}
		// Loads a prefab named LifeText from a Resources folder.
		GameObject g=Instantiate(Resources.Load("LifeText")) as GameObject;
		g.transform.SetParent(transform.Find("bg").transform);
		g.transform.localScale=Vector3.one;
		g.GetComponent<Text>().text="-"+mass;
		Destroy(g,1.5f);
		PlayClip(lifeHuntingClip);
		ps.gameObject.GetComponent<RectTransform>().anchoredPosition=new Vector2(startPosPs - ((100f-lifeValue)/100)*distance,6);
	}

	/// <summary>
	/// Plays only while GlobalValue.isSound is on; swapping the clip on the single source cuts off
	/// any clip still playing.
	/// </summary>
	void PlayClip(AudioClip clip)
	{
		if(GlobalValue.isSound)
		{
			au.clip=clip;
			au.Play();
		}
	}

}
