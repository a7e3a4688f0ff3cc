// A dictionary that Unity can keep in a scene: the base of the per-language text dictionaries
// (NGameConstants.TextLangDictionary). Lookups, Add and enumeration are the Dictionary's own.
using System;
using System.Collections.Generic;

[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
}
