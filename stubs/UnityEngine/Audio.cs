// Stand-in for the Unity engine (UnityEngine): audio and animation components, silent and inert.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;

		internal AudioClip()
		{
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float time;
		private bool playing;

		public bool isPlaying { get { return playing; } }

		/// <summary>
		/// Silent, and isPlaying stays true until Stop, even past the clip's end.
		/// </summary>
		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class Animator : Behaviour
	{
		public void Play(string stateName)
		{
		}
	}
}
