/*
 * A pair of integer bounds; nothing checks that from is not greater than to.
 */
using UnityEngine;



public struct IRange
{
    public int from;
    public int to;

    public IRange(int from, int to)
    {
        this.from = from;
        this.to = to;
    }

   
}
