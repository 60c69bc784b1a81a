/*
 * Holds one player's score, raises ScoreChanged on every set, and hands one input device and
 * screen side to its camera, crosshair and inventory view.
 */
using UnityEngine;

/// <summary>
/// One player's rig: camera, crosshair and inventory on one half of the screen.
/// </summary>
public class GamePlayer : MonoBehaviour {
  public delegate void ScoreChangedEventHandler();

  public event ScoreChangedEventHandler ScoreChanged;

  [SerializeField] private OrbitCamera _orbitCamera;
  [SerializeField] private Crosshair _crosshair;
  [SerializeField] private InventoryView _inventoryView;

  private int _score;

  public OrbitCamera OrbitCamera => _orbitCamera;

  public int Score {
    get => _score;
    set {
      _score = value;
      // Raised on every set, even when the new score equals the old one.
      ScoreChanged?.Invoke();
    }
  }

  public void Initialize(IInputDevice inputDevice, bool left) {
    _orbitCamera.Initialize(inputDevice, left);
    _crosshair.Initialize(inputDevice, left);
    // Only the camera and crosshair get the side flag.
    _inventoryView.Initialize(inputDevice);
  }
}
