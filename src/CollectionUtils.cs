/*
 * Static helpers over arrays, lists, sequences and dictionaries: in-place shuffles and random
 * picks driven by UnityEngine.Random, a slice copy, a value-to-key lookup and a rotated array
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class CollectionUtils
{
    /// <summary>
    /// Swaps each slot i with a slot drawn from i to the last index, since Random.Range's integer
    /// upper bound is exclusive.
    /// </summary>
    public static void Shuffle<T>(this T[] items)
    {
        for (int i = 0; i < items.Length; i++)
        {
            T swap = items[i];
            int j = UnityEngine.Random.Range(i, items.Length);

            items[i] = items[j];
            items[j] = swap;
        }
    }

    public static void Shuffle<T>(this IList<T> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            T swap = items[i];
            int j = UnityEngine.Random.Range(i, items.Count);

            items[i] = items[j];
            items[j] = swap;
        }
    }

    /// <summary>
    /// Array.Copy throws when index plus length runs past the end of data.
    /// </summary>
    public static T[] SubArray<T>(this T[] data, int index, int length)
    {
        T[] result = new T[length];
        Array.Copy(data, index, result, 0, length);
        return result;
    }

    /// <summary>
    /// Counts the sequence, then walks it again to the drawn position, so both passes must yield
    /// the same items; an empty sequence gives index 0, nothing is returned and the exception is
    /// thrown.
    /// </summary>
    public static T Random<T>(IEnumerable<T> enumerable)
    {
        int randomIndex = UnityEngine.Random.Range(0, enumerable.Count());

        foreach (var item in enumerable)
        {
            if (randomIndex == 0)
            {
                return item;
            }

            randomIndex--;
        }

        throw new SystemException("Can't get random element.");
    }

    /// <summary>
    /// Returns the key of the first matching entry in enumeration order; object.Equals lets a null
    /// value match a null entry.
    /// </summary>
    public static U GetKeyByValue<U, V>(this Dictionary<U, V> dict, V value)
    {
        foreach (KeyValuePair<U, V> pair in dict)
        {
            if (Equals(pair.Value, value))
            {
                return pair.Key;
            }
        }

        throw new SystemException("Dictionary did not contains value.");
    }

    /// <summary>
    /// Rotates forward with wrap-around: [a, b, c] with shift 1 gives [c, a, b]; an empty array
    /// never reaches the modulo.
    /// </summary>
    public static T[] ShiftArray<T>(T[] array, int shift)
    {
        T[] result = new T[array.Length];

        for (int i = 0; i < array.Length; i++)
        {
            result[(i + shift) % result.Length] = array[i];
        }

        return result;
    }
}
