/*
 * Empty-mesh Graphic that draws nothing but can still receive UI raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicRaycastTarget : Graphic {

  public override void SetMaterialDirty() { }

  public override void SetVerticesDirty() { }

  protected override void OnPopulateMesh(VertexHelper vh) {
    vh.Clear();
  }
}
