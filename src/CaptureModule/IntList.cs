using System;

/// <summary>
/// A resizable list of integers.
/// </summary>
class IntList
{
    /// <summary>
    /// Add grows the array by doubling, and doubling zero gives no room, so the array would never
    /// grow.
    /// </summary>
    int[] values = new int[16];		// initial capacity should always be > 0
    int mSize = 0;


    /// <summary>
    /// Gets the number of integers in the list.
    /// </summary>
    /// <value>The count.</value>
    public int Count { get { return mSize; } }


    /// <summary>
    /// Gets the integer at the specified index.
    /// </summary>
    /// <value>The integer at the specified index.</value>
    public int this[int index] { get { return values[index]; } }


    /// <summary>
    /// Add the specified integer to the list.
    /// </summary>
    /// <returns>The index.</returns>
    /// <param name="v">the integer to add to the list.</param>
    public int Add(int v)
    {
        if (mSize == values.Length)
        {
            // Capacity goes 16, 32, 64 and so on. For example, the 17th Add copies 16 values into
            // a new 32-slot array.
            int[] newValues = new int[mSize * 2];				// Double the capacity
            Array.Copy(values, 0, newValues, 0, mSize);
            values = newValues;
        }

        values[mSize] = v;

        // Returns the index the value went to, then counts it.
        return mSize++;
    }


    /// <summary>
    /// Returns a copy of this list, compacted so there is no excess capacity.
    /// </summary>
    /// <returns>The array.</returns>
    public int[] ToArray()
    {
        // Exactly Count values. Slots beyond Count are left out.
        int[] ans = new int[mSize];
        Array.Copy(values, 0, ans, 0, mSize);
        return ans;
    }
}


/// <summary>
/// A pair of integers.
/// </summary>
struct IntPair
{
    public int First, Second;
}


/// <summary>
/// A pair of links.
/// </summary>
sealed class LinkPair
{
    internal Link First, Second;
}


/// <summary>
/// One end of a link pair.
/// </summary>
sealed class Link
{
}
