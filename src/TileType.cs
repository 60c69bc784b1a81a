/// <summary>
/// Lists five tile kinds, ordered from deepest water up to snowy mountain.
/// </summary>
public enum TileType {
	DeepWater,
	Water,
	Grass,
	Mountain,
	SnowyMountain,
}
