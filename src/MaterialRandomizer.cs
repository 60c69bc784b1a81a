/*
 * On Awake, gives the first MeshRenderer in this object or its children a random shared material
 * from _materialOptions, if the list has any.
 */
using UnityEngine;
public class MaterialRandomizer : MonoBehaviour {
  [SerializeField] private Material[] _materialOptions;

  private void Awake() {
    if (_materialOptions.Length > 0) {
      MeshRenderer meshRenderer = GetComponentInChildren<MeshRenderer>();
      if (meshRenderer != null) {
        meshRenderer.sharedMaterial = _materialOptions[Random.Range(0, _materialOptions.Length)];
      }
    }
  }
}
