/*
 * Each frame, shows GameBootstrapper's TimeLeft seconds as mm:ss, so 75 becomes 01:15.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerView : MonoBehaviour {
  [SerializeField] private Text _timerText;
  
  private void Update() {
    _timerText.text = System.TimeSpan.FromSeconds(SingletonMonoBehaviour<GameBootstrapper>.Instance.TimeLeft).ToString(@"mm\:ss");
  }
}
