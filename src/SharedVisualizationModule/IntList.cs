using System;

/// <summary>
/// A growable list of integers.
/// </summary>
internal class IntList
{
    int[] items;
    int count;

    public IntList()
    {
        items = new int[16];
    }

    /// <summary>
    /// Get the number of items in the list.
    /// </summary>
    public int Count
    {
        get
        {
            return count;
        }
    }

    public int this[int index]
    {
        get
        {
            // Reads the backing array directly, so an index from Count up to capacity returns 0
            // instead of throwing.
            return items[index];
        }
    }

    /// <summary>
    /// Add an item and return its index.
    /// </summary>
    public int Add(int value)
    {
        // When full, capacity doubles, 16 to 32 to 64; the nonzero start keeps count * 2 above
        // zero.
        if (count == items.Length)
        {
            int[] larger = new int[count * 2];
            Array.Copy(items, 0, larger, 0, count);
            items = larger;
        }
        items[count] = value;
        // Returns the index just written, then increments count.
        return count++;
    }

    /// <summary>
    /// Copy the items into a new array.
    /// </summary>
    public int[] ToArray()
    {
        int[] result = new int[count];
        Array.Copy(items, 0, result, 0, count);
        return result;
    }
}
