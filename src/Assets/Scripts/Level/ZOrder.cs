/*
 * Restacks top-level build objects along z. They are sorted highest z first and given evenly
 * spaced values starting at minZOrder and moving by stepZOrder each time, so their relative order
 * is kept while gaps close up. UpInZOrder also puts one object at selectedZorder. SortInZOrder
 * records the next free value in curTop. When lockZOrder is set, UpInZOrder leaves everything in
 * place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class ZOrder : Singleton<ZOrder>
{
    public bool lockZOrder = false;
    public float selectedZorder =  -5f;
    public float minZOrder = -0.1f;
    public float stepZOrder = -0.01f;
    public float curTop;

    public void UpInZOrder(GameObject gObj)
    {
        if (lockZOrder)
        {
            return;
        }

        List<GameObject> bobjs = GameObjectTags.FindBuildObjects();

        // Descending z: objects at 0, -0.2 and -0.3 keep that order and become -0.1, -0.11 and
        // -0.12.
        bobjs.Sort(delegate (GameObject a, GameObject b) 
        {
            return b.transform.position.z.CompareTo(a.transform.position.z);
        });


        float curZ = minZOrder;
        foreach (GameObject eb in bobjs)
        {
            // Child objects keep their z and do not use up a step.
            if (eb.transform.parent != null)
            {
                continue;
            }

            Vector3 pos = eb.transform.position;

            if (gObj == eb)
            {
                // The chosen object still uses up a step, leaving a gap at its old place in the
                // sequence.
                pos.z = selectedZorder;
            }
            else
            {
                pos.z = curZ;
            }
            eb.transform.position = pos;
            curZ += stepZOrder;
        }

        // Applied even when gObj has a parent or is not among the build objects, so it always ends
        // at selectedZorder.
        gObj.transform.position = new Vector3(gObj.transform.position.x, 
            gObj.transform.position.y, selectedZorder);
    }


    public void SortInZOrder()
    {
        List<GameObject> bobjs = GameObjectTags.FindBuildObjects();

        bobjs.Sort(delegate (GameObject a, GameObject b)
        {
            return b.transform.position.z.CompareTo(a.transform.position.z);
        });


        float curZ = minZOrder;
        foreach (GameObject eb in bobjs)
        {
            if (eb.transform.parent != null)
            {
                continue;
            }

            Vector3 pos = eb.transform.position;

          
            pos.z = curZ;
           

            
            eb.transform.position = pos;
            curZ += stepZOrder;
        }
        // One step past the last value assigned, for example -0.13 after three objects.
        curTop = curZ;
    }
}
