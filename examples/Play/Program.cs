/*
 * Drives the game from a text console: Launch registers both scene builders with Host, asks for
 * scene 0 and runs two frames, since a scene is built at the end of one frame and started in the
 * next. Main then runs each input line through Command until input ends or the game quits,
 * printing any error and reading on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part for the game. It loads the home menu (build index 0), runs
/// frames of 1/30 s and takes one typed command a line until the input ends or the game quits.
/// </summary>
public static class Play
{
	const float frame = 1f / 30;

	public static void Main()
	{
		Launch();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				Command(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	// Sets what a player build knows of itself, registers the scenes and loads the menu.
	public static void Launch()
	{
		// Invariant culture makes float.Parse and the printed numbers use a point as the decimal
		// sign.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Application.productName = "Lane Sheep";
		Application.identifier = "com.example.lanesheep";
		Screen.height = 1280;
		Host.quit = false;
		Host.AddScene(0, Scenes.Menu);
		Host.AddScene(1, Scenes.Match);
		SceneManager.LoadScene(0);
		Host.Frame(frame);
		Host.Frame(frame);
	}

	public static void Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
			case "click":
				// The first behaviour on an active object whose type has a public method of that
				// name is the one called.
				MonoBehaviour target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(words[1]) != null);
				if (target == null)
				{
					throw new ArgumentException("no button calls " + words[1]);
				}
				MethodInfo method = target.GetType().GetMethod(words[1]);
				// The following words are the arguments in order: for one int parameter, "click M
				// 3" passes 3, and too few words throw.
				object[] args = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 2], p.ParameterType)).ToArray();
				// The call runs as the frame's press, after Start and before physics and Update.
				Host.Frame(frame, () => method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null));
				break;
			case "tap":
				Vector3 point = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
				// A tap is a press in one frame and a release at the same point in the next.
				Input.SetNext(true, false, point);
				Host.Frame(frame);
				Input.SetNext(false, true, point);
				Host.Frame(frame);
				break;
			case "key" when words[1] == "escape":
				Input.SetNext(false, false, Input.mousePosition, KeyCode.Escape);
				Host.Frame(frame);
				break;
			case "wait":
				// "wait 1.5" gives Round(1.5 / (1/30)) = 45 frames, or fewer if the game quits
				// meanwhile.
				for (int i = (int)Math.Round(float.Parse(words[1]) / frame); i > 0 && !Host.quit; i--)
				{
					Host.Frame(frame);
				}
				break;
			case "show":
				Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex + ", state " + GameManager.mystate + ", timeScale " + Time.timeScale + ", sound " + GlobalValue.isSound);
				foreach (GameObject g in Host.roots.ToList())
				{
					Show(g, "");
				}
				break;
			default:
				throw new ArgumentException("unknown command: " + line);
		}
	}

	static void Show(GameObject g, string indent)
	{
		if (!g.activeSelf)
		{
			return;
		}
		// Only the components present add text, and children follow two spaces further in.
		string line = indent + g.name + (g.tag == "Untagged" ? "" : " [" + g.tag + "]") + " " + g.GetComponent<RectTransform>().anchoredPosition;
		Text text = g.GetComponent<Text>();
		Image image = g.GetComponent<Image>();
		Animator animator = g.GetComponent<Animator>();
		AudioSource audio = g.GetComponent<AudioSource>();
		Rigidbody2D body = g.GetComponent<Rigidbody2D>();
		line += text == null ? "" : " text=" + text.text;
		line += image == null ? "" : " sprite=" + image.sprite + " fill=" + image.fillAmount.ToString("0.##");
		line += animator == null || animator.trigger == null ? "" : " trigger=" + animator.trigger;
		line += audio == null ? "" : " volume=" + audio.volume + " played=" + audio.played;
		line += body == null ? "" : " velocity=" + body.velocity + " mass=" + body.mass;
		Console.WriteLine(line);
		for (int i = 0; i < g.transform.childCount; i++)
		{
			Show(g.transform.GetChild(i).gameObject, indent + "  ");
		}
	}
}
