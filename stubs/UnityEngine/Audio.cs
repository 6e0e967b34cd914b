// A plain stand-in for the Unity engine's Animation and AudioSource: no device, they record that they
// play.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }

		public bool Play ()
		{
			isPlaying = true;
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
		}
	}
}
