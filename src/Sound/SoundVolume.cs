using UnityEngine;

namespace Quantized.Game.Sound
{
    /// <summary>
    /// plays the sound of its GameObject
    /// </summary>
    public class SoundVolume : MonoBehaviour
    {
        public void PlaySound()
        {
            AudioSource source = GetComponent<AudioSource>();
            if (source != null)
                source.Play();
        }
    }
}
