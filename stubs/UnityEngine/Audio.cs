// Stand-in for the Unity engine (UnityEngine): audio components that make no sound.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioClip : Object
	{
		public bool isReadyToPlay = true;
	}

	public class WWW
	{
		public string url;

		public WWW(string url)
		{
			this.url = url;
		}

		public AudioClip GetAudioClip()
		{
			return new AudioClip { name = url };
		}

		public AudioClip GetAudioClip(bool threeD)
		{
			return new AudioClip { name = url };
		}
	}
}
