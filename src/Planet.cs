using UnityEngine;

public class Planet : SingletonMonoBehaviour<Planet> {
  [SerializeField] private GameObject _treePrefab;
  [SerializeField] private GameObject _volcanoPrefab;
  [SerializeField] private GameObject _factoryPrefab;
  [SerializeField] private MeteoriteBehavior _meteoritePrefab;
  [SerializeField] private VolcanoRock _volcanoRockPrefab;
  [SerializeField] private float _meteoriteHeight = 5f;
  [SerializeField] private float _meteoriteDuration = 1.5f;
  [SerializeField] private float _screenshakeIntensity = 0.1f;
  [SerializeField] private float _screenshakeLength = 0.5f;

  private Tile[] _tiles;

  protected override void Awake() {
    base.Awake();
    _tiles = GetComponentsInChildren<Tile>();
  }

  public bool CanPlaceTileObject(Tile tile, InventoryItemType type) {
    // A meteorite needs something to hit; every other item needs an empty tile.
    return (tile.TileObject != null) == (type == InventoryItemType.Meteorite);
  }

  public bool AddTileObject(Tile tile, InventoryItemType type) {
    if (!CanPlaceTileObject(tile, type)) {
      return false;
    }

    Transform tileTransform = tile.transform;
    if (type == InventoryItemType.Meteorite) {
      MeteoriteBehavior meteorite = Instantiate(_meteoritePrefab, tileTransform.position + tileTransform.up * _meteoriteHeight, tileTransform.rotation);
      meteorite.Initialize(tileTransform.position, _meteoriteDuration);
      meteorite.OnImpactEvent += position => OnMeteoriteImpact(meteorite, tile);
      return true;
    }

    GameObject prefab = type == InventoryItemType.Tree ? _treePrefab : type == InventoryItemType.Volcano ? _volcanoPrefab : _factoryPrefab;
    tile.TileObject = Instantiate(prefab, tileTransform.position, tileTransform.rotation);
    tile.Owner = type == InventoryItemType.Factory ? GameBootstrapper.Instance.TheEnterprise : GameBootstrapper.Instance.DaddyNature;
    tile.Owner.Score++;

    if (type == InventoryItemType.Volcano) {
      // Draws from all tiles but the last, which stands in when the draw hits this one, so every
      // other tile is equally likely.
      Tile other = _tiles[Random.Range(0, _tiles.Length - 1)];
      Tile target = other == tile ? _tiles[_tiles.Length - 1] : other;
      // The rock puts its arc height on its parent's local y, so it flies under a frame on this tile that faces the
      // other tile with its up away from the planet: it rises from this tile and lands on the other.
      Transform arc = new GameObject("VolcanoRockArc").transform;
      arc.position = tileTransform.position;
      arc.rotation = Quaternion.LookRotation(target.transform.position - tileTransform.position, tileTransform.up + target.transform.up);
      Instantiate(_volcanoRockPrefab, tileTransform.position, tileTransform.rotation, arc).Animate(target);
    }
    return true;
  }

  /// <summary>
  /// The tile may have been cleared by an earlier meteorite in the meantime; the cameras shake
  /// either way.
  /// </summary>
  private void OnMeteoriteImpact(MeteoriteBehavior meteorite, Tile tile) {
    GameObject tileObject = tile.TileObject;
    if (tileObject != null) {
      Destroy(tileObject, tileObject.GetComponent<ScaleOnSpawnBehavior>().DestroyScale());
      tile.TileObject = null;
      tile.Owner.Score--;
      tile.Owner = null;
    }

    GameBootstrapper.Instance.TheEnterprise.OrbitCamera.Screenshake(_screenshakeIntensity, _screenshakeLength);
    GameBootstrapper.Instance.DaddyNature.OrbitCamera.Screenshake(_screenshakeIntensity, _screenshakeLength);
    // Left a moment longer so its impact particles can play out.
    Destroy(meteorite.gameObject, 1f);
  }
}
