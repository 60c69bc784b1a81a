/*
 * Marks one tile. SetTile moves and turns the indicator onto that tile, remembers it, and swaps
 * the material to show whether placing is allowed.
 */
using UnityEngine;

public class TileIndicator : MonoBehaviour {
  [SerializeField] private MeshRenderer _renderer;
  [SerializeField] private Material _canPlaceMaterial;
  [SerializeField] private Material _cannotPlaceMaterial;

  public Tile CurrentTile { get; private set; }

  public void SetTile(Tile tile, bool canPlace) {
    CurrentTile = tile;
    transform.position = tile.transform.position;
    transform.rotation = tile.transform.rotation;
    _renderer.sharedMaterial = canPlace ? _canPlaceMaterial : _cannotPlaceMaterial;
  }
}
