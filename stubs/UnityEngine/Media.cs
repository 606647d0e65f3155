// Stand-in for Unity's assets and media components: sprites and clips are named blank
// placeholders, and nothing is drawn or heard; each component keeps what it was last told.
namespace UnityEngine
{
	public class Sprite : Object
	{
		// The stand-in's: a blank placeholder known by its name.
		public Sprite(string name)
		{
			this.name = name;
		}
	}

	public class AudioClip : Object
	{
		// The stand-in's: a silent placeholder known by its name.
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		// The stand-in's: the clip that Play played last.
		public AudioClip played;

		public void Play()
		{
			played = clip;
		}
	}

	public class Animator : Behaviour
	{
		// The stand-in's: the trigger that SetTrigger set last.
		public string trigger;

		public void SetTrigger(string name)
		{
			trigger = name;
		}
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
		}
	}
}
