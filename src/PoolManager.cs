/*
 * Provides a Dictionary that Unity can serialize by copying its entries into a list of key/value
 * pairs before serialization and rebuilding the dictionary from that list afterwards. Two concrete
 * subclasses fix the key and value types for pool lookups, and PoolManager is an empty subclass of
 * PoolManagerBase.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using LorvaTor;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class DictionaryPoolTypeListTransform : UnitySerializedDictionary<ePoolType, Transform>
{
    
}

[Serializable]
public class DictionaryPoolTypeListGameObject : UnitySerializedDictionary<ePoolType, List<GameObject>>
{
    
}

[Serializable]
public abstract class UnitySerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    [HideInInspector, SerializeField]
    List<SerializedKeyValuePair> serializedKeyValues = new List<SerializedKeyValuePair>();

    [Serializable]
    struct SerializedKeyValuePair
    {
        public TKey Key;
        public TValue Value;
    }

    void ISerializationCallbackReceiver.OnAfterDeserialize()
    {
        base.Clear();
        for (int i = 0; i < this.serializedKeyValues.Count; i++)
        {
            // The indexer overwrites rather than throws, so if the list holds a duplicate key the
            // later entry wins.
            this[this.serializedKeyValues[i].Key] = serializedKeyValues[i].Value;
        }


    }

    void ISerializationCallbackReceiver.OnBeforeSerialize()
    {

        serializedKeyValues.Clear();
        using (var enumerator = base.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var pair = enumerator.Current;
                serializedKeyValues.Add(new SerializedKeyValuePair { Key = pair.Key, Value = pair.Value });
            }
        }


    }
}

public class PoolManager : PoolManagerBase
{
}
