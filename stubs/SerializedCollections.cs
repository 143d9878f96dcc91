// Plain stand-in for AYellowpaper.SerializedCollections: a serializable Dictionary.
using System;
using System.Collections.Generic;

namespace AYellowpaper.SerializedCollections
{
    [Serializable]
    public class SerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue> { }
}
