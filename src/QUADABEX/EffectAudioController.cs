using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Plays effect sounds, each on a free AudioSource of its own, at the effect volume times the
    /// sound's own volume. It stays across scene loads.
    /// </summary>
    public class EffectAudioController : MonoSingleton<EffectAudioController>
    {
        private List<AudioSource> _audioSourceList = new List<AudioSource>();
        // When each clip last started, for the duplicate block.
        private Dictionary<AudioClip, float> _lastPlayTimeList = new Dictionary<AudioClip, float>();

        private float _effectAudioVolume = 1f;
        public float effectAudioVolume { get { return _effectAudioVolume; } }

        protected override void OnInitialize()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void SetEffectAudioVolume(float volume)
        {
            _effectAudioVolume = volume;
        }

        /// <summary>
        /// Plays the clip after delayTime seconds, unless the same clip started less than
        /// duplicateBlockMilliseconds before.
        /// </summary>
        public void PlayEffectAudio(AudioClip clip, float delayTime, int duplicateBlockMilliseconds, float volume)
        {
            if (delayTime > 0f)
            {
                StartCoroutine(PlayAfter(clip, delayTime, duplicateBlockMilliseconds, volume));
                return;
            }

            Play(clip, duplicateBlockMilliseconds, volume);
        }

        public void StopAllEffectAudio()
        {
            StopAllCoroutines();
            for (int i = 0; i < _audioSourceList.Count; i++)
            {
                _audioSourceList[i].Stop();
            }
        }

        private IEnumerator PlayAfter(AudioClip clip, float delayTime, int duplicateBlockMilliseconds, float volume)
        {
            yield return YieldUtil.GetWaitForSeconds(delayTime);
            Play(clip, duplicateBlockMilliseconds, volume);
        }

        private void Play(AudioClip clip, int duplicateBlockMilliseconds, float volume)
        {
            float lastPlayTime;
            if (duplicateBlockMilliseconds > 0 && _lastPlayTimeList.TryGetValue(clip, out lastPlayTime)
                && (Time.time - lastPlayTime) * 1000f < duplicateBlockMilliseconds)
            {
                return;
            }

            _lastPlayTimeList[clip] = Time.time;

            AudioSource audioSource = _audioSourceList.Find(source => source.isPlaying == false);
            if (audioSource == null)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
                _audioSourceList.Add(audioSource);
            }

            audioSource.clip = clip;
            audioSource.volume = _effectAudioVolume * volume;
            audioSource.Play();
        }
    }
}
