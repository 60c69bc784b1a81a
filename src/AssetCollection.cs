/*
 * ScriptableObject asset collections that hold a serialized array of entries and build a lookup
 * dictionary from it on first use, through the subclass's GetKeyValue. The base class does lookup
 * and error logging. AssetCollectionDictionary reads keys and values from serialized pairs, and
 * AssetCollectionList keys Unity objects by their names.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class AssetCollection<TSerializable, TKey, TValue> : ScriptableObject, IAssetCollection<TKey, TValue>
{
    [SerializeField] private TSerializable[] _assetList = new TSerializable[0];

    /// <summary>
    /// Built lazily and never cleared, so changes to the array after the first lookup are not seen.
    /// </summary>
    private Dictionary<TKey, TValue> _assetDict;

    public IEnumerable<TValue> AllAssets
    {
        get
        {
            if (_assetDict == null) TryInitAssetDictionary();

            foreach (var pair in _assetDict)
                yield return pair.Value;
        }
    }

    protected abstract void GetKeyValue(TSerializable serializable, out TKey key, out TValue value);

    public TValue GetAsset(TKey key)
    {
        if (_assetDict == null) TryInitAssetDictionary();

        if (_assetDict.ContainsKey(key)) return _assetDict[key];

        Debug.LogError(string.Format("Asset '{0}' does not exist in this collection.", key));
        // A missing key logs an error and returns null for reference types or the zero value
        // otherwise, rather than throwing.
        return default(TValue);
    }

    public bool HasAsset(TKey key)
    {
        TryInitAssetDictionary();
        return _assetDict.ContainsKey(key);
    }

    private void TryInitAssetDictionary()
    {
        // This guard makes repeated calls cheap, which is why HasAsset can call this without its
        // own null check.
        if (_assetDict != null) return;

        _assetDict = new Dictionary<TKey, TValue>();

        foreach (var serializable in _assetList)
        {
            // Null entries, such as empty slots left in the inspector array, are skipped with a
            // warning.
            if (serializable == null)
            {
                Debug.LogWarning("Found an empty entry in the '" + name + "' asset collection.");
                continue;
            }

            TKey key;
            TValue value;

            GetKeyValue(serializable, out key, out value);

            // On a duplicate key the first entry wins, and later ones are logged and dropped.
            if (_assetDict.ContainsKey(key))
            {
                Debug.LogError(string.Format("An asset with by the name of '{0}' already exists within this collection ({1}).", key, name));
                continue;
            }

            _assetDict[key] = value;
        }
    }
}

public class AssetCollectionDictionary<TSerializable, TKey, TValue> : AssetCollection<TSerializable, TKey, TValue> where TSerializable : AssetCollectionDictionary<TSerializable, TKey, TValue>.Serializable
{
    protected override void GetKeyValue(TSerializable serializable, out TKey key, out TValue value)
    {
        key = serializable.Key;
        value = serializable.Value;
    }

    [System.Serializable]
    public class Serializable
    {
        [SerializeField] private TKey _key;
        [SerializeField] private TValue _value;

        public TKey Key
        {
            get { return _key; }
        }

        public TValue Value
        {
            get { return _value; }
        }
    }
}

public class AssetCollectionList<T> : AssetCollection<T, string, T> where T : Object
{
    protected override void GetKeyValue(T serializable, out string key, out T value)
    {
        // Keys are object names, so two assets with the same name collide and only the first is
        // kept.
        key = serializable.name;
        value = serializable;
    }
}
