/*
 * Holds a single park toy type, Park_BalloonCheck, at zero.
 */
using UnityEngine;

public enum ParkToyItemType
{
    Park_BalloonCheck = 0
}
