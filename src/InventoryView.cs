/*
 * Tracks the selected slot in a row of ItemViews and moves the selection left or right from an
 * input device. Each selection deselects the old view, selects the clamped new one, plays a sound
 * only if the index changed and starts a focus coroutine. Input is ignored until that coroutine
 * ends.
 */
using System.Collections;
using UnityEngine;

public class InventoryView : MonoBehaviour {
  public int SelectedIndex => _selectedIndex;
  public ItemView CurrentItem => _itemViews[_selectedIndex];
  
  [SerializeField] private ItemView[] _itemViews;
  private IInputDevice _inputDevice;
  private int _selectedIndex;
  private IEnumerator _focusRoutine;
  
  [SerializeField] private AnimationCurve _snapCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
  
  [SerializeField] private RectTransform _itemParent;

  public void Initialize(IInputDevice inputDevice) {
    _inputDevice = inputDevice;
    // Starts near the middle: 5 items give floor(1.5) = 1, and 4 items also give 1. Speed 100 ends
    // the focus in about one frame.
    SelectIndex(Mathf.FloorToInt(_itemViews.Length / 2f - 1), 100f);
  }

  private void SelectIndex(int index, float speed) {
    int previousSelected = _selectedIndex;
    _itemViews[_selectedIndex].Deselect();
    _selectedIndex = Mathf.Clamp(index, 0, _itemViews.Length - 1);
    _itemViews[_selectedIndex].Select();
    
    StartCoroutine(_focusRoutine = FocusRoutine(_selectedIndex, speed));

    if (previousSelected != _selectedIndex) {
      Audio.AudioPlayer.Instance.Play(Audio.Clip.InventorySlotSelect);
    }
  }

  private IEnumerator FocusRoutine(int index, float speed) {
    float startPos = _itemParent.anchoredPosition.x;
    float endPos = _itemParent.anchoredPosition.x;
    float itemSlotSize = ((RectTransform)_itemViews[0].transform).sizeDelta.x;
    float targetItemPos = index * itemSlotSize;
    float viewMiddle = (_itemViews.Length / 2f) * itemSlotSize;
    float halfItemSlotSize = itemSlotSize / 2f;

    float t = 0f;
    // t reaches 1 after 1 / speed seconds of scaled time, about 0.17 s at speed 6. Clearing
    // _focusRoutine afterwards re-enables input in Update.
    while (t < 1f) {
      t += Time.deltaTime * speed;
      t = Mathf.Min(1f, t);

      yield return null;
    }

    _focusRoutine = null;
  }

  private void Update() {
    if (_focusRoutine == null) {
      if (_inputDevice.GetSelectRight()) {
        SelectIndex(_selectedIndex + 1, 6f);
      }

      if (_inputDevice.GetSelectLeft()) {
        SelectIndex(_selectedIndex - 1, 6f);
      }
    }
  }

  private void OnValidate() {
    _itemViews = GetComponentsInChildren<ItemView>();
  }
}
