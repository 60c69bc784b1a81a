using UnityEngine;

/// <summary>
/// One tile of the planet; its collider is what the crosshair's raycast hits.
/// </summary>
public class Tile : MonoBehaviour {
  public GameObject TileObject { get; set; }
  public GamePlayer Owner { get; set; }
}
