/// <summary>
/// Lists five painting tool modes plus a separate Select mode after them.
/// </summary>
public enum ToolMode {
	PaintHeight,
	PaintNavWeight,
	PaintGroupID,
	PaintObject,
	PaintMaterial,

	Select
}
