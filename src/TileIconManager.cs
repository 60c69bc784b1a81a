/// <summary>
/// Holds only a nested enum of icon kinds: None, plus Tree, Volcano and Factory.
/// </summary>
public class TileIconManager {
  public enum IconType {
    None,
    Tree,
    Volcano,
    Factory,
  }
}
