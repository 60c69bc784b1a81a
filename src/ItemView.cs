/*
 * Shows one inventory slot. Selecting it scales it up and swaps its background from white to
 * green. Use runs a cooldown during which InCooldown is true and the icon and background use a
 * grayscale material, while the radial empties over 0.5 s and then refills linearly over the rest
 * of _cooldownTime.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ItemView : MonoBehaviour {
  public bool InCooldown { get; private set; }

  public InventoryItemType Type => _type;
  
  [SerializeField] private InventoryItemType _type;
  [SerializeField] private Image _image;
  [SerializeField] private Image _icon;
  [SerializeField] private Image _cooldownRadial;
  [SerializeField] private float _cooldownTime;

  [SerializeField] private Transform _scaleContainer;

  [SerializeField] private Sprite _whiteSprite;
  [SerializeField] private Sprite _greenSprite;

  [SerializeField] private Material _defaultUIMat;
  [SerializeField] private Material _grayscaleUIMat;
  
  public void Use() {
    // Calls during a cooldown do nothing, so only one cooldown runs at a time.
    if (InCooldown) {
      return;
    }

    StartCoroutine(CooldownRoutine());
  }

  public void Select() {
    _scaleContainer.DOScale(Vector3.one, 0.25f);
    _image.sprite = _greenSprite;
  }
  
  public void Deselect() {
    _scaleContainer.DOScale(Vector3.one * 0.8f, 0.25f);
    _image.sprite = _whiteSprite;
  }

  private void RecursiveSetLayer(GameObject gameObject, int layer) {
    // Assigns the layer to this object and, depth first, to every descendant.
    gameObject.layer = layer;
    for (int i = 0, length = gameObject.transform.childCount; i < length; i++) {
      RecursiveSetLayer(gameObject.transform.GetChild(i).gameObject, layer);
    }
  }

  private IEnumerator CooldownRoutine() {
    _icon.material = _grayscaleUIMat;
    _image.material = _grayscaleUIMat;
    InCooldown = true;
    _cooldownRadial.DOFillAmount(0f, 0.5f);
    yield return new WaitForSeconds(0.5f);
    // For example, a 3 s cooldown is 0.5 s of draining plus 2.5 s of refilling. Both waits use
    // scaled time.
    _cooldownRadial.DOFillAmount(1f, _cooldownTime - 0.5f).SetEase(Ease.Linear);
    yield return new WaitForSeconds(_cooldownTime - 0.5f);
    InCooldown = false;
    _icon.material = _defaultUIMat;
    _image.material = _defaultUIMat;
  }
}
