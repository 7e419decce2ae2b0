/*
 * Small helpers for lists and arrays, used as extension methods.
 */
using System;
using System.Collections.Generic;

public static class MyExtensions
{
    public static bool IsLast<T>(this List<T> list, T item)
    {
        // LastIndexOf makes this true when the item's last occurrence is the final element. On an
        // empty list both sides are -1, so it returns true.
        return list.LastIndexOf(item) == list.Count - 1;
    }

    public static T[]RemoveLast<T>(this T[] array)
    {
        // An empty array makes the new length -1, so this line throws.
        T[] MyFirstArray = new T[array.Length - 1];

        for (int i = 0; i < array.Length - 1; i++)
        {
            MyFirstArray[i] = array[i];
        }

        return MyFirstArray;
    }

    public static T[] RemoveAt<T>(this T[] array, int index)
    {
        T[] MyFirstArray = new T[array.Length - 1];
        int newindex = 0;

        for (int i = 0; i < array.Length; i++)
        {
            if (index == i)
            {
                continue;
            } 

            // If index is outside the array, nothing is skipped, so this stops the copy once the
            // result is full. For example, [a,b,c] with index 5 gives [a,b].
            if (newindex >= MyFirstArray.Length)
            {
                break;
            }
                
            MyFirstArray[newindex] = array[i];
            newindex++;
        }

        return MyFirstArray;
    }
}
