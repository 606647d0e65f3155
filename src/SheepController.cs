/*
 * Moves one sheep up or down its lane at a fixed speed and reacts to collisions and to the two
 * finish trigger zones. A sheep starts tagged SheepPlayer or SheepEnemy and switches to sPlayer or
 * sEnemy on its first collision, or when it leaves its own side's finish zone; only the switched
 * tags count for hits, scoring and lane flags. Its first contact with another switched sheep sends
 * its mass once to the BattleManager on its parent. Staying in or leaving a finish zone sets or
 * clears the GlobalValue flag for the lane, which is chosen by the grandparent's name, Shine1 to
 * Shine5.
 */
using UnityEngine;

public class SheepController : MonoBehaviour
{
    private Rigidbody2D rb;
    /// <summary>
    /// Vertical speed applied every frame; its sign sets the direction, and the destroy checks in
    /// OnTriggerExit2D test the sign of the resulting y velocity.
    /// </summary>
    public float velocityValue;
    /// <summary>
    /// Public, so other components can read it; it is set when a switched sheep hits this one, and
    /// nothing here clears it after Start.
    /// </summary>
    public bool isHited;
    /// <summary>
    /// Set from outside; only the sheep marked last can show or remove the lane's NiceUi banner and
    /// reset the lane weight.
    /// </summary>
    public bool isLast;
    AudioSource au;
    /// <summary>
    /// Makes each sheep call CheckForWeight at most once; until then, every collision replays
    /// hitClip.
    /// </summary>
    bool isCheckForWeight;
    /// <summary>
    /// Played through PlayClip: startClip on spawn, hitClip on collisions before the weight report,
    /// and superClip when a banner is created.
    /// </summary>
    public AudioClip startClip, hitClip, superClip;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        isHited = false;
        au = GetComponent<AudioSource>();
        // Must run after au is assigned, because PlayClip plays through it.
        PlayClip(startClip);
    }

    // Update is called once per frame
    void Update()
    {
        // Overwrites the physics velocity every frame, so after any collision the sheep goes back
        // to zero x speed and velocityValue along y.
        rb.velocity = new Vector2(0, velocityValue);
    }

    /// <summary>
    /// Runs on contact with any collider: switches this sheep's tag, plays hit feedback and, on the
    /// first contact with another switched sheep, reports this sheep's mass.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        ///////////// for tag set
        if (gameObject.tag == "SheepEnemy")
        {
            // The tag switch comes before the checks below, so they already see this sheep as
            // sPlayer or sEnemy.
            gameObject.tag = "sEnemy";
        }

        if (gameObject.tag == "SheepPlayer")
        {
            gameObject.tag = "sPlayer";
        }

        ///////////// for particle, hit
        if (other.gameObject.tag == "sEnemy" || other.gameObject.tag == "sPlayer")
        {
            // The other sheep is matched only by its switched tag, so a sheep still tagged
            // SheepPlayer or SheepEnemy does not start the hit animation.
            GetComponent<Animator>().SetTrigger("hit");
            isHited = true;
        }
        // If a CloudAnim child exists, its Animator is enabled and the child is destroyed 2
        // seconds later.
        if (transform.Find("CloudAnim"))
        {
            transform.Find("CloudAnim").GetComponent<Animator>().enabled = true;
            Destroy(transform.Find("CloudAnim").gameObject, 2);
        }


        ///////////// for weight checker
        if (!isCheckForWeight)
        {
            // Plays on every collision until the weight report is sent, including contacts with
            // colliders that are not sheep.
            PlayClip(hitClip);
            // The four cases cover each pairing of switched tags. The colour sent depends only on
            // this sheep's tag, white for sPlayer and black for sEnemy, whatever it hit. For
            // example, an sEnemy hitting an sPlayer reports black with its own mass.
            if (gameObject.tag == "sPlayer" && other.gameObject.tag == "sPlayer")
            {
                // The flag is set before the call, so later collisions skip this whole block.
                isCheckForWeight = true;
                transform.parent.GetComponent<BattleManager>().CheckForWeight("white", GetComponent<Rigidbody2D>().mass,GetComponent<SheepController>());
            }

            if (gameObject.tag == "sPlayer" && other.gameObject.tag == "sEnemy")
            {
                isCheckForWeight = true;
                transform.parent.GetComponent<BattleManager>().CheckForWeight("white", GetComponent<Rigidbody2D>().mass, GetComponent<SheepController>());
            }

            if (gameObject.tag == "sEnemy" && other.gameObject.tag == "sEnemy")
            {
                isCheckForWeight = true;
                transform.parent.GetComponent<BattleManager>().CheckForWeight("black", GetComponent<Rigidbody2D>().mass, GetComponent<SheepController>());
            }

            if (gameObject.tag == "sEnemy" && other.gameObject.tag == "sPlayer")
            {
                isCheckForWeight = true;
                transform.parent.GetComponent<BattleManager>().CheckForWeight("black", GetComponent<Rigidbody2D>().mass, GetComponent<SheepController>());
            }
        }
    }

    /// <summary>
    /// Runs when the sheep leaves a finish zone. For a switched sheep it clears the lane flag, may
    /// remove the lane banner and reset the weight, and destroys the sheep when it leaves
    /// FinishPlayer moving down or FinishEnemy moving up. An unswitched sheep leaving its own
    /// side's zone is switched instead.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        
        if (other.gameObject.tag == "FinishPlayer")
        {
            if (gameObject.tag == "sPlayer" || gameObject.tag == "sEnemy")
            {
                // The sheep must sit two levels below its lane object. A grandparent name outside
                // Shine1 to Shine5 skips the flag update but not the destroy check below.
                if (transform.parent.transform.parent.name == "Shine1")
                {
                    // If another sheep is still inside FinishPlayer, OnTriggerStay2D sets this
                    // flag again on the next physics step.
                    FindObjectOfType<GlobalValue>().isfullw1 = false;
                    // Only the last enemy sheep leaving the player finish removes this lane's
                    // banner and resets the BattleManager weight.
                    if (isLast && gameObject.tag == "sEnemy")
                    {
                        if (GameObject.Find("NiceUi1"))
                        {
							Destroy(GameObject.Find("NiceUi1"));
                        }
                        transform.parent.GetComponent<BattleManager>().ResetWeight();
                    }
                }
                else if (transform.parent.transform.parent.name == "Shine2")
                {
                    FindObjectOfType<GlobalValue>().isfullw2 = false;
                    if (isLast && gameObject.tag == "sEnemy")
                    {

                        if (GameObject.Find("NiceUi2"))
                        {
							Destroy(GameObject.Find("NiceUi2"));
                        }
                        transform.parent.GetComponent<BattleManager>().ResetWeight();
                    }
                }
                else if (transform.parent.transform.parent.name == "Shine3")
                {
                    FindObjectOfType<GlobalValue>().isfullw3 = false;
                    if (isLast && gameObject.tag == "sEnemy")
                    {
                        if (GameObject.Find("NiceUi3"))
                        {
							Destroy(GameObject.Find("NiceUi3"));
                        }
                        transform.parent.GetComponent<BattleManager>().ResetWeight();
                    }
                }
                else if (transform.parent.transform.parent.name == "Shine4")
                {
                    FindObjectOfType<GlobalValue>().isfullw4 = false;
                    if (isLast && gameObject.tag == "sEnemy")
                    {

                        if (GameObject.Find("NiceUi4"))
                        {
							Destroy(GameObject.Find("NiceUi4"));
                        }
                        transform.parent.GetComponent<BattleManager>().ResetWeight();
                    }
                }
                else if (transform.parent.transform.parent.name == "Shine5")
                {
                    FindObjectOfType<GlobalValue>().isfullw5 = false;
                    if (isLast && gameObject.tag == "sEnemy")
                    {
						if (GameObject.Find("NiceUi5"))
						{
							Destroy(GameObject.Find("NiceUi5"));
						}
						transform.parent.GetComponent<BattleManager>().ResetWeight();
                    }
                }


                // A negative y velocity means the sheep crossed FinishPlayer moving down and is
                // removed; a sheep moving up through it stays.
                if (GetComponent<Rigidbody2D>().velocity.y < 0)
                {
                    Destroy(gameObject);
                }
            }
            else if (gameObject.tag == "SheepPlayer")
            {
                // A player sheep that has not collided yet becomes active once it leaves its own
                // finish zone.
                gameObject.tag = "sPlayer";
            }
        }
        // Mirrors the FinishPlayer branch for the enemy side: it clears the black-side flags, lets
        // the last player sheep remove the banner, and uses upward movement for the destroy check.
        if (other.gameObject.tag == "FinishEnemy")
        {
            if (gameObject.tag == "sPlayer" || gameObject.tag == "sEnemy")
            {
                if (transform.parent.transform.parent.name == "Shine1")
                {
                    FindObjectOfType<GlobalValue>().isfullb1 = false;
                    if (isLast && gameObject.tag == "sPlayer")
                    {

                        if (GameObject.Find("NiceUi1"))
                        {
							Destroy(GameObject.Find("NiceUi1"));
                        }
                        transform.parent.GetComponent<BattleManager>().ResetWeight();
                    }
                }
                else if (transform.parent.transform.parent.name == "Shine2")
                {
                    FindObjectOfType<GlobalValue>().isfullb2 = false;
                    if (isLast && gameObject.tag == "sPlayer")
                    {
                        if (GameObject.Find("NiceUi2") && isLast)
                            Destroy(GameObject.Find("NiceUi2"));
                        transform.parent.GetComponent<BattleManager>().ResetWeight();
                    }
                }
                else if (transform.parent.transform.parent.name == "Shine3")
                {
                    FindObjectOfType<GlobalValue>().isfullb3 = false;
                    if (isLast && gameObject.tag == "sPlayer")
                    {
                        if (GameObject.Find("NiceUi3") && isLast)
                            Destroy(GameObject.Find("NiceUi3"));
                        transform.parent.GetComponent<BattleManager>().ResetWeight();
                    }
                }
                else if (transform.parent.transform.parent.name == "Shine4")
                {
                    FindObjectOfType<GlobalValue>().isfullb4 = false;
                    if (isLast && gameObject.tag == "sPlayer")
                    {
                        if (GameObject.Find("NiceUi4") && isLast)
                            Destroy(GameObject.Find("NiceUi4"));
                        transform.parent.GetComponent<BattleManager>().ResetWeight();
                    }
                }
                else if (transform.parent.transform.parent.name == "Shine5")
                {
                    FindObjectOfType<GlobalValue>().isfullb5 = false;
                    if (isLast && gameObject.tag == "sPlayer")
                    {
                        if (GameObject.Find("NiceUi5") && isLast)
                            Destroy(GameObject.Find("NiceUi5"));
                        transform.parent.GetComponent<BattleManager>().ResetWeight();
                    }
                }

                // A positive y velocity means the sheep crossed FinishEnemy moving up.
                if (GetComponent<Rigidbody2D>().velocity.y > 0)
                {
                    Destroy(gameObject);
                }
            }
            else if (gameObject.tag == "SheepEnemy")
            {
                // An enemy sheep that has not collided yet becomes active once it leaves its own
                // finish zone.
                gameObject.tag = "sEnemy";
            }
        }
    }

    /// <summary>
    /// Scores once per entry: a player sheep reaching the enemy finish costs the enemy points, and
    /// an enemy sheep reaching the player finish costs the player points.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (gameObject.tag == "sPlayer")
        {
            if (other.gameObject.tag == "FinishEnemy")
            {
                // The cast applies to mass before the division, so integer division follows: a
                // mass of 5.7 becomes 5, then 5 / 2 = 2 points.
                FindObjectOfType<EnemyManager>().EnemyPointDecrease((int)GetComponent<Rigidbody2D>().mass / 2);
            }
        }
        else if (gameObject.tag == "sEnemy" && other.gameObject.tag == "FinishPlayer")
        {
            FindObjectOfType<PlayerManager>().PlayerPointDecrease((int)GetComponent<Rigidbody2D>().mass / 2);
        }
    }

    /// <summary>
    /// Runs every physics step while the sheep is inside a trigger, so the lane flags are set again
    /// each step and undo a clear made by another sheep's exit.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (gameObject.tag == "sPlayer" || gameObject.tag == "sEnemy")
        {
            if (other.gameObject.tag == "FinishPlayer")
            {
                if (transform.parent.transform.parent.name == "Shine1")
                {
                    FindObjectOfType<GlobalValue>().isfullw1 = true;                    
                }
                else if (transform.parent.transform.parent.name == "Shine2")
                {
                    FindObjectOfType<GlobalValue>().isfullw2 = true;
                }
                else if (transform.parent.transform.parent.name == "Shine3")
                {
                    FindObjectOfType<GlobalValue>().isfullw3 = true;
                }
                else if (transform.parent.transform.parent.name == "Shine4")
                {
                    FindObjectOfType<GlobalValue>().isfullw4 = true;
                }
                else if (transform.parent.transform.parent.name == "Shine5")
                {
                    FindObjectOfType<GlobalValue>().isfullw5 = true;
                }

            }
            // Only the enemy finish can spawn a banner, and only for the last player sheep in that
            // lane.
            if (other.gameObject.tag == "FinishEnemy")
            {
                if (transform.parent.transform.parent.name == "Shine1")
                {
                    FindObjectOfType<GlobalValue>().isfullb1 = true;
                    if (isLast && gameObject.tag == "sPlayer")
                    {
                        // The lookup by name keeps the banner to one per lane, since this check
                        // repeats every physics step.
                        if (!GameObject.Find("NiceUi1"))
                        {
                            // Each lane has its own fixed anchored x for its banner, all at y 400.
                            CreateNiceUi(new Vector3(-300, 400, 0), "NiceUi1");
                        }
                        
                    }
                }
                else if (transform.parent.transform.parent.name == "Shine2")
                {
                    FindObjectOfType<GlobalValue>().isfullb2 = true;
                    if (isLast && gameObject.tag == "sPlayer")
                    {
                        if (!GameObject.Find("NiceUi2"))
                        {
                            CreateNiceUi(new Vector3(-195, 400, 0), "NiceUi2");
                        }
                    }
                }
                else if (transform.parent.transform.parent.name == "Shine3")
                {
                    FindObjectOfType<GlobalValue>().isfullb3 = true;

                    if (isLast && gameObject.tag == "sPlayer")
                    {
                        if (!GameObject.Find("NiceUi3"))
                        {
                            CreateNiceUi(new Vector3(-56, 400, 0), "NiceUi3");
                        }
                    }
                }
                else if (transform.parent.transform.parent.name == "Shine4")
                {
                    FindObjectOfType<GlobalValue>().isfullb4 = true;

                    if (isLast && gameObject.tag == "sPlayer")
                    {
                        if (!GameObject.Find("NiceUi4"))
                        {
                            CreateNiceUi(new Vector3(78, 400, 0), "NiceUi4");
                        }
                    }
                }
                else if (transform.parent.transform.parent.name == "Shine5")
                {
                    FindObjectOfType<GlobalValue>().isfullb5 = true;
                    if (isLast && gameObject.tag == "sPlayer")
                    {
                        if (!GameObject.Find("NiceUi5"))
                        {
                            CreateNiceUi(new Vector3(212, 400, 0), "NiceUi5");
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Creates the NiceUi prefab from Resources under the UICanvas object and names it so the Find
    /// checks can detect and remove it.
    /// </summary>
    void CreateNiceUi(Vector3 pos, string name)
    {
        GameObject myObj = Instantiate(Resources.Load("NiceUi")) as GameObject;
        myObj.gameObject.name = name;
        myObj.transform.SetParent(GameObject.Find("UICanvas").transform);
        // Resetting the scale after SetParent undoes the scale change that parenting under the
        // canvas makes to keep world scale.
        myObj.transform.localScale = Vector3.one;
        // The prefab must have a RectTransform; the position is relative to the parent's anchors.
        myObj.GetComponent<RectTransform>().anchoredPosition = pos;
        PlayClip(superClip);
    }

    /// <summary>
    /// Reuses the single AudioSource, so a new clip stops the one already playing; nothing plays
    /// while the static GlobalValue.isSound is false.
    /// </summary>
    void PlayClip(AudioClip clip)
    {
        if (GlobalValue.isSound)
        {
            au.clip = clip;
            au.Play();
        }
    }
}
