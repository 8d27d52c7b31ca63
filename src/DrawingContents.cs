/*
 * Holds drawing state per component: two sorting-order counters and two untyped Hashtables for
 * per-part colours and sorting orders. Only Start sets anything here, resetting the current order
 * to zero; other components read and write the fields directly.
 */
using UnityEngine;
using System.Collections;
using RenreRia.GlobalCommon;

[DisallowMultipleComponent]
public class DrawingContents : MonoBehaviour
{
    public int currentSortingOrder;
    
    public int lastPartSortingOrder;
    
    public Hashtable characterPartsColors = new Hashtable();
    
    public Hashtable characterPartsSortingOrder = new Hashtable();
    
    void Start()
    {
        currentSortingOrder = 0 ;
    }    
}
