// Stand-in for Unity's UI and event system: plain components that hold what the scripts set.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public GameObject currentSelectedGameObject;

		public static EventSystem current
		{
			get { return FindObjectOfType<EventSystem>(); }
		}
	}
}
