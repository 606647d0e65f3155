/*
 * Holds the game state in a static field that other components read, and switches it to Playing on
 * the first press that hits ground or a sheep.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameManager : MonoBehaviour
{
	public enum State
	{
		NotStarted,
		Pause,
		Playing,
		Win,
		Loose

	};

	/// <summary>
	/// Static, so it outlives the scene; Start resets it on each load.
	/// </summary>
	public static State mystate = State.NotStarted;
	public GameObject handAnim;
	// Use this for initialization
	void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		mystate = State.NotStarted;
	}

	// Update is called once per frame

	void Update()
	{

		if (mystate == State.NotStarted)
		{
			// Uses button-down, unlike EnemyManager's button-up, so the starting press cannot also
			// count as a lane tap.
			if (Input.GetMouseButtonDown(0) && !EventSystem.current.currentSelectedGameObject)
			{
				RaycastHit2D hitInfo = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
				if (hitInfo && hitInfo.collider != null)
				{
					if(hitInfo.collider.gameObject.tag == "ground" || hitInfo.collider.gameObject.tag == "sPlayer" || hitInfo.collider.gameObject.tag == "sEnemy")
					{
						// Also removes the hand hint.
						mystate = State.Playing;
						
						Destroy(handAnim);
					};
				}
			}
		}
	}


	
}
