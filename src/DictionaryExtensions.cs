/*
 * Lookup helpers that return a fallback instead of throwing. The dictionary lookups use
 * TryGetValue and fall back to default, a given value or a provider's result. The Get overloads
 * check bounds for arrays, lists and dictionaries and fall back to GetDefaultValue.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
public static class DictionaryExtensions
{
    public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
    {
        // TryGetValue leaves value at default(TValue) on a miss, for example 0 in an int map.
        TValue value = default(TValue);

        dictionary.TryGetValue(key, out value);

        return value;
    }

    public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
    {
        TValue value;

        return dictionary.TryGetValue(key, out value) ? value : defaultValue;
    }

    public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> provider)
    {
        TValue value;

        // The provider runs only when the key is missing.
        return dictionary.TryGetValue(key, out value) ? value : provider();
    }

    public static T Get<T>(this T[] array, int index)
    {
        // A null array, or an index at or past Length, falls back to GetDefaultValue; index 3 of a
        // three-item array is one example.
        if (array != null && array.Length > index)
        {
            return array[index];
        }
        return GetDefaultValue<T>();

    }

    public static T Get<T>(this List<T> list, int index)
    {
        if (list != null && list.Count > index)
        {
            return list[index];
        }
        return GetDefaultValue<T>();
    }

    public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
    {
        if (dictionary != null && dictionary.ContainsKey(key))
        {
            return dictionary[key];
        }
        return GetDefaultValue<TValue>();

    }

    public static T GetDefaultValue<T>()
    {
        // A type with a public parameterless constructor gets a new instance, so a missing
        // List<int> becomes an empty list. Int and string have no such constructor and get
        // default(T), which is 0 or null.
        ConstructorInfo info = typeof(T).GetConstructor(Type.EmptyTypes);
        if (info != null)
        {
            return (T)info.Invoke(null);
        }
        return default(T);
    }

    public static TValue GetValueOrDefaultValueProvider<TKey, TValue>(
    this IDictionary<TKey, TValue> dictionary,
    TKey key,
    Func<TValue> defaultValueProvider)
    {
        TValue value = default(TValue);
        // As with the provider overload of GetValueOrDefault, defaultValueProvider runs only on a
        // miss.
        return dictionary.TryGetValue(key, out value) ? value : defaultValueProvider();

    }
}
