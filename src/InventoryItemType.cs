/// <summary>
/// Factory is The Enterprise's item; the others are Daddy Nature's.
/// </summary>
public enum InventoryItemType {
	Tree,
	Volcano,
	Meteorite,
	Factory,
}
