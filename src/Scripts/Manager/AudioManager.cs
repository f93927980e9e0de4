/*
 * Plays background music and sound effects through one AudioSource each, loading clips by name
 * from the BGM or SE folder and applying the player's mute settings before every play. The static
 * fields hold the clip names that callers pass in. Each kind has a single source, so a new clip
 * replaces whatever that source was playing.
 */
using UnityEngine;

namespace Scripts.Manager
{
    public class AudioManager : MonoBehaviour
    {
        public static string shopBGM = "G17_bgm04";
        public static string guideBGM = "G17_bgm04";
        public static string bossBGM = "G17_bgm03";
        public static string buttonSE = "tap01";
        public static string selectOKSE = "enter02";
        public static string selectNOSE = "tap03";
        public static string lvUpSE = "fanfare05";
        public static string itemDropSE = "item02";
        public static string eventSE = "fanfare03";
        public static string diedSE = "gameover01";
        public static string attackMonSE = "attack01";
        public static string attackBossSE = "attack02";
        public static string bossMagicSE = "magic_02";
        public static string storyTxtSE = "text_01-5";

        //打开APP的时候，播放对应页面的BGM，并根据设置调整是否播放状态
        public AudioSource bgmAS;
        //播放页面装饰的SE，根据设置调整是否播放状态
        public AudioSource seAS;
        //针对等死
        public AudioReverbFilter arASFilter;

        private void Awake()
        {
            // Registers itself in RefManager so other scripts can reach it.
            RefManager.audioManager = this;
        }

        /// <summary>
        /// 播放BGM文件
        /// </summary>
        /// <param name="Path">path</param>
        public void PlayBGMAudio(string Path)
        {
            BGMMute(RefManager.player.bgmMute);
            // A request for the clip that is already playing is ignored, so the track is not
            // restarted.
            if (bgmAS.clip != null && bgmAS.clip.name.Equals(Path) && bgmAS.isPlaying)
            {
                return;
            }
            bgmAS.clip = RefManager.resourceManager.LoadAudio("BGM/" + Path);
            bgmAS.Play();
        }

        /// <summary>
        /// True while the current effect was started with seSingleFlag; it then blocks other
        /// effects until that one stops.
        /// </summary>
        private bool _seSingleFlag = false;
        /// <summary>
        /// 播放SE文件
        /// </summary>
        /// <param name="Path">path</param>
        public void PlaySEAudio(string Path, bool seSingleFlag = false)
        {
            SEMute(RefManager.player.seMute);
            if (seAS.clip != null && seAS.clip.name.Equals(Path) && seAS.isPlaying)
            {
                return;
            }
            // For example, if the died sound is played with seSingleFlag true, button-sound
            // requests are dropped until it finishes; the next accepted request overwrites the
            // flag.
            if (seAS.isPlaying && _seSingleFlag)
            {
                return;
            }

            _seSingleFlag = seSingleFlag;

            // The reverb filter is on only for diedSE and is switched off for every other effect.
            if (Path.Equals(AudioManager.diedSE))
            {
                arASFilter.enabled = true;
            }
            else
            {
                arASFilter.enabled = false;
            }
            seAS.clip = RefManager.resourceManager.LoadAudio("SE/" + Path);
            seAS.Play();
        }

        /// <summary>
        /// 更新检查设置
        /// </summary>
        public void ReCheckMute()
        {
            // Reapplies the settings stored in RefManager.player, for use after they change.
            BGMMute(RefManager.player.bgmMute);
            SEMute(RefManager.player.seMute);
        }

        /// <summary>
        /// 声音设置[外部调用]
        /// </summary>
        /// <param name="mute"></param>
        public void SoundMute(bool mute)
        {
            // Sets both sources directly without changing RefManager.player, so the next play call
            // reapplies the stored settings.
            BGMMute(mute);
            SEMute(mute);
        }

        /// <summary>
        /// 背景音乐设置[外部调用]
        /// </summary>
        /// <param name="mute"></param>
        public void BGMMute(bool mute)
        {
            if (mute)
            {
                bgmAS.mute = true;
            }
            else
            {
                bgmAS.mute = false;
            }
        }

        /// <summary>
        /// 游戏音效设置[外部调用]
        /// </summary>
        /// <param name="mute"></param>
        public void SEMute(bool mute)
        {
            if (mute)
            {
                seAS.mute = true;
            }
            else
            {
                seAS.mute = false;
            }
        }
    }
}
