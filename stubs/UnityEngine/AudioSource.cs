// Stand-in for UnityEngine.AudioSource and AudioClip: sounds are not played; Play is counted.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public bool loop;
		[System.NonSerialized] public int timesPlayed;
		[System.NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; timesPlayed++; }
		/// <summary>
		/// The delay is ignored in this stub and the sound counts as started at once, unlike Unity,
		/// which starts it after that many samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Pause() { playing = false; }
	}

	public class AudioClip : Object
	{
		public float length;

		internal static AudioClip Blank(string name)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			return c;
		}
	}
}
