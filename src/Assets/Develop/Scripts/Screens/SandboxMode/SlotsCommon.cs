/*
 * Maps a slot to level 1000 + slot and to a file name; for example, slot 3 gives "Slot1003".
 */
using UnityEngine;

public class SlotsCommon {
    private const int RWSlotsShift = 1000;

    public static int SlotToLevel(int slotNumber){
        return RWSlotsShift + slotNumber;
    }
        
    public static string Slot2FileName(int slotNumber){
        return "Slot" + SlotToLevel(slotNumber);
    }
}
