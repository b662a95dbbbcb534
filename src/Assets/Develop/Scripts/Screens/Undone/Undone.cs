/*
 * A fixed-size ring buffer of snapshots for undo and redo. curLength counts the stored states,
 * curPosition is the cursor's place among them, and arrayPosition is the ring slot that holds the
 * current state.
 */
using UnityEngine;
public class Undone<T> {
    private int maxLength = 16;
    private int curLength = 0;
    private int curPosition = 0;
    private T[] array;
    private int arrayPosition = -1;

    public Undone(int length) {
        maxLength = length;
        array = new T[length];
    }

    public bool haveBack {
        // Going back needs at least two states: the current one and one to return to.
        get { return curPosition > 1; }
    }

    public bool haveForvard {
        get { return curPosition < curLength; }
    }

    public void Save(T data) {
        // Saving after an undo drops the redo states. For example, with length 5 and position 3,
        // the length is cut to 3, then both the length and the position grow to 4.
        if (curPosition < curLength) curLength = curPosition;
        if (curLength < maxLength) curLength++;
        if (curPosition < curLength) curPosition ++;
        arrayPosition ++;
        // When the buffer is full, the oldest slot is overwritten and curLength stays at
        // maxLength.
        if (arrayPosition >= maxLength) arrayPosition = 0;
        array[arrayPosition] = data;
    }

    public T BackStep() {
        if (haveBack) {
            curPosition--;
            arrayPosition--;
            if (arrayPosition < 0) arrayPosition = maxLength - 1;
            return array[arrayPosition];
        }else
            return default(T);
    }

    public T ForvardStep() {
        if (haveForvard) {
            curPosition++;
            arrayPosition++;
            if (arrayPosition >= maxLength) arrayPosition = 0;
            return array[arrayPosition];
        }
        else
            return default(T);
    }

    public void Reset() {
        curLength = 0;
        curPosition = 0;
        arrayPosition = -1;
    }
}
