using DG.Tweening;
using UnityEngine;

namespace Audio {

  public class AudioPlayer : MonoBehaviour {
    /// <summary>
    /// Reached through Game, so the first sound also starts Game's services.
    /// </summary>
    public static AudioPlayer Instance => Game.AudioManager.AudioPlayer;

    [SerializeField] private AudioSource _effectSource;
    [SerializeField] private AudioSource _musicSource;
    // Indexed by the Clip and Music enum values.
    [SerializeField] private AudioClip[] _clips;
    [SerializeField] private AudioClip[] _music;

    public void Play(Clip clip, float volume = 1f) {
      _effectSource.PlayOneShot(_clips[(int)clip], volume);
    }

    public void PlayBGM(Music music, float volume) {
      _musicSource.clip = _music[(int)music];
      _musicSource.volume = volume;
      _musicSource.loop = true;
      _musicSource.Play();
    }

    public void FadeBGM(float volume, float duration) {
      _musicSource.DOFade(volume, duration);
    }
  }

}
