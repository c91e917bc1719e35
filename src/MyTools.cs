/*
 * Collects static helpers for building, converting and shuffling arrays and lists, plus a
 * device-bound SHA-256 hash used for stored values. The shuffles draw from UnityEngine.Random, so
 * their results follow Unity's random state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;

public static class MyTools {

    /// <summary>
    /// Returns the identity sequence, e.g. length 4 gives {0,1,2,3} and length 0 gives an empty
    /// array.
    /// </summary>
    public static int[] InitializeIntArray(int lenght)
    {
        int[] result = new int[lenght];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = i;
        }
        return result;
    }
    public static int[] InitializeIntArrayAndShuffle(int lenght)
    {
        int[] result = new int[lenght];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = i;
        }
        result = FYShuffle(result);
        return result;
    }
    /// <summary>
    /// Maps each character through char.GetNumericValue; characters that are not digits give -1, so
    /// "12a" becomes {1,2,-1}.
    /// </summary>
    public static int[] ConvertStringToIntArray(string input)
    {
        char[] helpArray = input.ToCharArray();
        int[] result = new int[helpArray.Length];
        for (int i = 0; i < helpArray.Length; i++)
        {
            result[i] = (int)char.GetNumericValue(helpArray[i]);
        }
        return result;
    }
    /// <summary>
    /// Entries that fail to parse are logged in debug builds and left as 0, so the output always
    /// has the input's length.
    /// </summary>
    public static int[] ConvertStringArrayToInt(string[] stringArray)
    {
        int[] result = new int[stringArray.Length];
        for (int i = 0; i < stringArray.Length; i++)
        {
            int number;
            bool isTranslatable = Int32.TryParse(stringArray[i], out number);
            if (isTranslatable)
            {
                result[i] = number;
            }
            else
            {
                if(Debug.isDebugBuild) Debug.LogError("Conversion from string to int failed");
            }
        }
        return result;
    }
    public static bool IsThisValueInArray(int value, int[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == value)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Each number is followed by a space, so {1,2} prints "1 2 " with a trailing space.
    /// </summary>
    public static string PrintIntArray(int[] array)
    {
        string value = string.Empty;
        for (int i = 0; i < array.Length; i++)
        {
            value += array[i] + " ";
        }
        return value;
    }

    #region helpers for array and list shuffles
    /// <summary>
    /// Fisher-Yates shuffle that swaps within the passed array itself and returns that same
    /// reference. Random.Range with int bounds excludes the upper bound, so i + 1 lets index cover
    /// 0..i.
    /// </summary>
    public static int[] FYShuffle(int[] array)
    {
        int[] tempArray = array;
        for (int i = tempArray.Length - 1; i > 0; i--)
        {
            int value = tempArray[i];
            int index = UnityEngine.Random.Range(0, i + 1);
            tempArray[i] = tempArray[index];
            tempArray[index] = value;
        }
        return tempArray;
    }
    public static string[] FYShuffle(string[] array)
    {
        string[] tempArray = array;
        for (int i = tempArray.Length - 1; i > 0; i--)
        {
            string value = tempArray[i];
            int index = UnityEngine.Random.Range(0, i + 1);
            tempArray[i] = tempArray[index];
            tempArray[index] = value;
        }
        return tempArray;
    }
    /// <summary>
    /// Same backward Fisher-Yates walk as FYShuffle, written as a generic extension for lists and
    /// arrays; lists with 0 or 1 items are left untouched.
    /// </summary>
    public static void ShuffleInPlace<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
    #endregion

    #region Hashing
    /// <summary>
    /// Appends SystemInfo.deviceUniqueIdentifier to the input, hashes the UTF-8 bytes with SHA-256
    /// and returns 64 lowercase hex characters, so the same input gives a different hash on another
    /// device.
    /// </summary>
    public static string HashFromUDID(string valueToConvert)
    {
        SHA256Managed sha = new SHA256Managed();
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        string udid = SystemInfo.deviceUniqueIdentifier;
        string text1 = valueToConvert + udid;
        byte[] hash = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text1), 0, System.Text.Encoding.UTF8.GetByteCount(text1));
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
    #endregion
}
