/*
 * Moves one player's crosshair in screen pixels from an input device, limited to that player's
 * half of the screen. Each Update places this object on the canvas at that point and raycasts from
 * the camera to highlight the Tile under it, marking whether the selected item can go there. On
 * fire it places the item through Planet and starts the item's cooldown. Initialize must run
 * first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Crosshair : MonoBehaviour {
  private const float ControllerSpeed = 500f;

  [SerializeField] private Canvas _canvas;
  [SerializeField] private Camera _camera;
  [SerializeField] private TileIndicator _tileIndicator;
  [SerializeField] private InventoryView _inventoryView;
  private IInputDevice _inputDevice;

  public Vector2 Position => _position;
  private Vector2 _position;

  private Rect _screenRect;

  public void ShowCursor() {
    Cursor.visible = true;
    Cursor.lockState = CursorLockMode.None;
  }

  public void Initialize(IInputDevice inputDevice, bool left) {
    Cursor.visible = false;
    Cursor.lockState = CursorLockMode.Locked;
    _canvas.worldCamera.rect = new Rect(left ? 0f : 0.5f, 0f, 0.5f, 1f);
    _inputDevice = inputDevice;
    // The width and height slots hold the right and top edges in pixels, and Update uses them as
    // clamp maxima. For example, the right half of 1920x1080 gives x 960..1920 and y 0..1080, with
    // a start point of (1440, 540).
    _screenRect = new Rect(
      _canvas.worldCamera.rect.x * Screen.width, 
      _canvas.worldCamera.rect.y * Screen.height, 
      (_canvas.worldCamera.rect.x + _canvas.worldCamera.rect.width) * Screen.width, 
      (_canvas.worldCamera.rect.y + _canvas.worldCamera.rect.height) * Screen.height);
    _position = new Vector2((_screenRect.x + _screenRect.width) / 2f, (_screenRect.y + _screenRect.height) / 2f);
  }
  
  private void Update() {
    _position += new Vector2(_inputDevice.GetAimHorizontal(), _inputDevice.GetAimVertical()) * ControllerSpeed * Time.deltaTime;
    _position.x = Mathf.Clamp(_position.x, _screenRect.x, _screenRect.width);
    _position.y = Mathf.Clamp(_position.y, _screenRect.y, _screenRect.height);

    var canvasRectTransform = _canvas.transform as RectTransform;
    RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, _position, _canvas.worldCamera, out var localPosition);
    var worldPos = _canvas.transform.TransformPoint(localPosition);

    transform.position = worldPos;
    
    Ray ray = _camera.ScreenPointToRay(_position);
    if (Physics.Raycast(ray, out RaycastHit hit)) {
      Tile tile = hit.collider.GetComponent<Tile>();
      if (tile != null) {
        // When the ray misses, the indicator keeps its last tile.
        _tileIndicator.SetTile(tile, Planet.Instance.CanPlaceTileObject(tile, _inventoryView.CurrentItem.Type));
      }
    }

    // AddTileObject comes last in this test, so placement is only tried when fire is pressed, the
    // item is ready and a tile is highlighted.
    if (_inputDevice.GetFire() 
        && !_inventoryView.CurrentItem.InCooldown 
        && _tileIndicator.CurrentTile != null 
        && Planet.Instance.AddTileObject(_tileIndicator.CurrentTile, _inventoryView.CurrentItem.Type)) {
      _inventoryView.CurrentItem.Use();
      transform.DOScale(0.6f, 0.2f);
      transform.DOScale(1f, 1f).SetEase(Ease.OutElastic).SetDelay(0.2f);

    }
  }
}
