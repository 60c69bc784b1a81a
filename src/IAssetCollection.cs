/*
 * Lookup contract for assets: list them all, fetch one by key or test whether a key exists.
 */
using System.Collections.Generic;

public interface IAssetCollection<TKey, TValue>
{
    IEnumerable<TValue> AllAssets { get; }

    TValue GetAsset(TKey key);
    bool HasAsset(TKey key);
}
