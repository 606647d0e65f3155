/*
 * Runs the in-game menus: pausing with Escape or a button, resuming into the state that was active
 * before the pause, restarting, going back to the first scene, and showing the win or lose screen.
 * Pausing and the end screens stop the game by setting Time.timeScale to 0 and updating the static
 * GameManager.mystate; resume and restart set the scale back to 1. Button clicks play this
 * object's AudioSource, which Start mutes when sound is off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject pauseCan;
    public GameObject winCanvas, looseCanvas;
    public GameObject emojiPrefab, emojiParent;
    public Sprite[] emojiSprite;
    AudioSource au;
    /// <summary>
    /// 0 means the pause interrupted Playing and 1 means NotStarted; OnResumeClick restores the
    /// matching state.
    /// </summary>
    int resumeState;
    /// <summary>
    /// Counts calls, so each end screen shows an ad only on its first call for this object.
    /// </summary>
    int gameOverCount, gameWinCount;

    // Use this for initialization
    void Start()
    {
        au = GetComponent<AudioSource>();
        if (!GlobalValue.isSound)
        {
            au.volume = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Pause is offered only while playing or before the start, so Escape does nothing on
            // the pause, win or lose screens.
            if (GameManager.mystate == GameManager.State.Playing || GameManager.mystate == GameManager.State.NotStarted)
            {
                OnPauseClick();

            }
        }
    }

    public void OnBackClick()
    {
        au.Play();
        StartCoroutine(WaitCo());
    }
    IEnumerator WaitCo()
    {
        foreach (var t in FindObjectsOfType<SheepController>())
        {
            t.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        }
        // WaitForSeconds runs on scaled time, so the wait finishes only when Time.timeScale is not
        // 0; OnHomeClick sets it to 1 first.
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel(0);
    }

    public void OnPauseClick()
    {
        au.Play();
        pauseCan.SetActive(true);
		AdsCotroller.ShowAds ();
        if (GameManager.mystate == GameManager.State.Playing)
        {
            resumeState = 0;
        }
        else
        {
            resumeState = 1;
        }
        GameManager.mystate = GameManager.State.Pause;
        Time.timeScale = 0;
    }

    public void OnHomeClick()
    {
        au.Play();
        Time.timeScale = 1;
        StartCoroutine(WaitCo());
    }
    public void OnResumeClick()
    {
        au.Play();
        if (resumeState == 0)
        {
            GameManager.mystate = GameManager.State.Playing;
        }
        else
        {
            GameManager.mystate = GameManager.State.NotStarted;
        }
        pauseCan.SetActive(false);
        Time.timeScale = 1;
    }

    public void OnRestartClick()
    {
        au.Play();
        Time.timeScale = 1;
        // The time scale is reset first because it is global and keeps its value across the scene
        // reload.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void OnEmojiShow(int index)
    {
        GameObject emoji = Instantiate(emojiPrefab);
        emoji.GetComponent<Image>().sprite = emojiSprite[index];
        emoji.transform.SetParent(emojiParent.transform);
        emoji.transform.localScale = Vector3.one;
        Destroy(emoji, 2.5f);
    }

    public void GameOver()
    {
        GameManager.mystate = GameManager.State.Loose;
        gameOverCount++;
        if (gameOverCount == 1)
        {
            AdsCotroller.ShowAds();
        }
        looseCanvas.SetActive(true);
        Time.timeScale = 0;
    }
    
    public void GameWin()
    {
        
        GameManager.mystate = GameManager.State.Win;
        gameWinCount++;
        if (gameWinCount == 1)
        {
            AdsCotroller.ShowAds();
        }
        winCanvas.SetActive(true);
        Time.timeScale = 0;
    }
}
