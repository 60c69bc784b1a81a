/*
 * Wraps a string-keyed dictionary of plain values, lists and nested dictionaries that
 * DataSerializer turns into a string and back. IStorable values are stored as the inner dictionary
 * of the container their Serialize returns. The storable getters rebuild them by wrapping that
 * dictionary in a new container and calling Deserialize on a fresh instance. Getters return
 * defaults instead of throwing when a key is missing or holds the wrong type, and GetList and
 * GetDictionary also insert an empty collection for a missing key.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataContainer
{
    private readonly Dictionary<string, object> _data;

    public DataContainer()
    {
        _data = new Dictionary<string, object>();
    }

    /// <summary>
    /// Keeps the given dictionary itself rather than a copy, so later Set calls also change the
    /// caller's dictionary.
    /// </summary>
    public DataContainer(Dictionary<string, object> data)
    {
        _data = data;
    }

    public static DataContainer FromString(string str)
    {
        Dictionary<string, object> data = DataSerializer.Deserialize(str);
        return new DataContainer(data);
    }

    public static string ToString(DataContainer data)
    {
        return DataSerializer.Serialize(data._data);
    }

    public bool ContainsKey(string key) => _data.ContainsKey(key);

    public void Set(string key, bool value) => _data[key] = value;

    public void Set(string key, int value) => _data[key] = value;

    public void Set(string key, string value) => _data[key] = value;

    /// <summary>
    /// Stores a dictionary rather than the object, so reading it back needs GetStorable; Get with
    /// the storable's own type would log a type error.
    /// </summary>
    public void Set(string key, IStorable value) => _data[key] = value.Serialize()._data;

    public void Set<T>(string key, List<T> values) where T : IStorable
    {
        int count = values.Count;

        List<object> objs = new List<object>();
        for (int i = 0; i < count; i++)
        {
            objs.Add(values[i].Serialize()._data);
        }
        _data[key] = objs;
    }

    public void Set<T>(string key, Dictionary<string, T> dictionary) where T : IStorable
    {
        Dictionary<string, object> objs = new Dictionary<string, object>();
        foreach (KeyValuePair<string, T> kvp in dictionary)
        {
            objs.Add(kvp.Key, kvp.Value.Serialize()._data);
        }
        _data[key] = objs;
    }

    private void SetList<T>(string key, List<T> values)
    {
        int count = values.Count;

        List<object> objs = new List<object>();
        for (int i = 0; i < count; i++)
        {
            objs.Add(values[i]);
        }
        _data[key] = objs;
    }

    private void SetDictionary<T>(string key, Dictionary<string, T> values)
    {
        Dictionary<string, object> objs = new Dictionary<string, object>();
        foreach (KeyValuePair<string, T> kvp in values)
        {
            objs.Add(kvp.Key, kvp.Value);
        }
        _data[key] = objs;
    }

    /// <summary>
    /// A value of the wrong type logs an error and returns the default, the same as a missing key;
    /// a stored null returns the default without logging.
    /// </summary>
    public T Get<T>(string key, T defaultValue = default)
    {
        if (_data.TryGetValue(key, out object obj))
        {
            // Matching uses the boxed runtime type, so an int stored under the key and requested
            // as long logs an error and returns the default.
            if (obj is T validObj) return validObj;
            else if (obj != null) Debug.LogError($"Found value with key {key} but it was of type {obj.GetType().Name} instead of the requested type {typeof(T).Name}");
        }

        return defaultValue;
    }

    public T GetStorable<T>(string key, T defaultValue = default) where T : IStorable, new()
    {
        if (_data.TryGetValue(key, out object obj))
        {
            // A value that is not a Dictionary<string, object> returns defaultValue without
            // logging.
            if (obj is Dictionary<string, object> objDictionary)
            {
                T storable = new T();
                DataContainer data = new DataContainer(objDictionary);

                storable.Deserialize(data);
                return storable;
            }
        }

        return defaultValue;
    }

    public List<T> GetList<T>(string key)
    {
        // SetList stores a List<object>, so the cast below succeeds and the key now exists. A key
        // holding any other type makes the cast throw.
        if (!_data.ContainsKey(key)) SetList(key, new List<T>());

        List<T> values = new List<T>();
        List<object> objs = (List<object>)_data[key];

        int count = objs.Count;
        for (int i = 0; i < count; i++)
        {
            // Stops at the first mismatched entry and returns what came before it: [1, 2, "x", 3]
            // read as int gives [1, 2].
            if (!(objs[i] is T value))
            {
                Debug.LogError($"An entry in the list is not of type '{typeof(T).Name}!");
                break;
            }

            values.Add(value);
        }
        return values;
    }

    public List<T> GetStorableList<T>(string key) where T : IStorable, new()
    {
        // Each entry must be the dictionary written by the IStorable list overload of Set, and the
        // result keeps the list order.
        List<Dictionary<string, object>> objDictionaries = GetList<Dictionary<string, object>>(key);

        List<T> storables = new List<T>();

        int count = objDictionaries.Count;
        for (int i = 0; i < count; i++)
        {
            T storable = new T();
            DataContainer data = new DataContainer(objDictionaries[i]);

            storable.Deserialize(data);

            storables.Add(storable);
        }

        return storables;
    }

    public Dictionary<string, T> GetDictionary<T>(string key)
    {
        if (!_data.ContainsKey(key)) SetDictionary(key, new Dictionary<string, T>());

        Dictionary<string, T> values = new Dictionary<string, T>();
        Dictionary<string, object> objs = (Dictionary<string, object>)_data[key];

        foreach (KeyValuePair<string, object> kvp in objs)
        {
            // As in GetList, the first mismatch ends the loop, keeping only the entries enumerated
            // before it.
            if (!(kvp.Value is T value))
            {
                Debug.LogError($"An entry in the dictionary is not of type '{typeof(T).Name}!");
                break;
            }

            values.Add(kvp.Key, value);
        }
        return values;
    }

    public Dictionary<string, T> GetStorableDictionary<T>(string key) where T : IStorable, new()
    {
        Dictionary<string, Dictionary<string, object>> objDictionaries = GetDictionary<Dictionary<string, object>>(key);

        Dictionary<string, T> storables = new Dictionary<string, T>();
        foreach (KeyValuePair<string, Dictionary<string, object>> kvp in objDictionaries)
        {
            T storable = new T();
            DataContainer data = new DataContainer(kvp.Value);

            storable.Deserialize(data);

            storables.Add(kvp.Key, storable);
        }

        return storables;
    }
}
