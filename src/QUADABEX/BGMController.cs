/*
 * Plays background music through one AudioSource added to its own object, loading each clip by
 * name under the Sound/Bgm resource folder. SetBGM replaces whatever plays.
 * SetBgmPlayAfterPreviousPlay plays a clip once, then a timed coroutine returns to the earlier
 * music. Both stop every running coroutine first, so a pending fade or return never acts on the
 * new music.
 */
using System.Collections;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// The background music: one clip at a time from BGM_PATH, faded in over the time given.
    /// It stays across scene loads.
    /// </summary>
    public class BGMController : MonoSingleton<BGMController>
    {
        private const string BGM_PATH = "Sound/Bgm/";

        #region BGM Names
        /// <summary>
        /// Clip names under BGM_PATH, to pass to SetBGM.
        /// </summary>
        public readonly string INTRO = "intro_bgm";
        public readonly string LOADING = "loading_bgm";
        public readonly string LOBBY = "lobby_bgm";
        public readonly string KINGDOM = "kingdom_bgm";
        public readonly string RESULT = "result_bgm";
        public readonly string VICTORY = "victory_bgm";
        public readonly string INGAME_WIN = "ingame_win_bgm";
        public readonly string INGAME_LOSE = "ingame_lose_bgm";
        public readonly string INGAME_DRAW = "ingame_draw_bgm";
        public readonly string WIN_GAME_WIN = "win_game_win_bgm";
        #endregion

        private AudioSource _audioSource = null;
        /// <summary>
        /// Target volume; the source's own volume differs from it only while a fade runs.
        /// </summary>
        private float _bgmVolume = 1f;

        /// <summary>
        /// Set even when the clip fails to load, so it names the music last asked for, which is not
        /// necessarily what is heard.
        /// </summary>
        private string _currentPlayingBGM = string.Empty;
        public string currentPlayingBGM { get { return _currentPlayingBGM; } }

        protected override void OnInitialize()
        {
            DontDestroyOnLoad(gameObject);
            _audioSource = gameObject.AddComponent<AudioSource>();
        }

        public void SetBGM(string bgmName, bool isLoop = true, float fadeTime = 0f)
        {
            StopAllCoroutines();
            PlayBGM(bgmName, isLoop, fadeTime);
        }

        /// <summary>
        /// Plays the clip once, then the music that was playing before, again in a loop.
        /// </summary>
        public void SetBgmPlayAfterPreviousPlay(string bgmName)
        {
            // Read before PlayBGM overwrites it.
            string previousBGM = _currentPlayingBGM;
            StopAllCoroutines();
            AudioClip clip = PlayBGM(bgmName, false, 0f);
            // With no previous music, or a clip that failed to load, nothing is queued.
            if (clip != null && string.IsNullOrEmpty(previousBGM) == false)
            {
                StartCoroutine(PlayAfter(clip.length, previousBGM));
            }
        }

        public void SetBGMVolume(float volume)
        {
            _bgmVolume = volume;
            _audioSource.volume = volume;
        }

        private AudioClip PlayBGM(string bgmName, bool isLoop, float fadeTime)
        {
            AudioClip clip = ResourceLoader.LoadResource<AudioClip>(BGM_PATH + bgmName);
            _currentPlayingBGM = bgmName;

            // The source is stopped and given the clip even when the clip is null, so a missing
            // clip leaves silence rather than the old music.
            _audioSource.Stop();
            _audioSource.clip = clip;
            _audioSource.loop = isLoop;
            _audioSource.volume = _bgmVolume;
            if (clip == null)
            {
                return null;
            }

            _audioSource.Play();
            // Play starts at full volume, but the fade's first step runs at once and sets the
            // volume to 0 before ramping back up.
            if (fadeTime > 0f)
            {
                StartCoroutine(FadeIn(fadeTime));
            }

            return clip;
        }

        private IEnumerator FadeIn(float fadeTime)
        {
            float time = 0f;
            while (time < fadeTime)
            {
                // Example: fadeTime 2 and volume 0.8 give 0.4 once a second has passed. The last
                // step can fall short of the target, so the line after the loop sets it exactly.
                _audioSource.volume = Mathf.Lerp(0f, _bgmVolume, time / fadeTime);
                time += Time.deltaTime;
                yield return null;
            }

            _audioSource.volume = _bgmVolume;
        }

        private IEnumerator PlayAfter(float waitTime, string bgmName)
        {
            // Waits out the one-shot clip's length, then loops the earlier music.
            yield return YieldUtil.GetWaitForSeconds(waitTime);
            PlayBGM(bgmName, true, 0f);
        }
    }
}
