/*
 * Concrete asset collection, creatable from the Assets menu, that maps TileIconManager.IconType
 * keys to TileIcon values.
 */
using UnityEngine;

[CreateAssetMenu]
public class TileIconAssestCollection : AssetCollectionDictionary<TileIconAssestCollection.TileIcon, TileIconManager.IconType, global::TileIcon>
{
    /// <summary>
    /// global:: is needed because this nested type hides the top-level TileIcon name.
    /// </summary>
    [System.Serializable]
    public class TileIcon : AssetCollectionDictionary<TileIconAssestCollection.TileIcon, TileIconManager.IconType, global::TileIcon>.Serializable
    {
    }
}
