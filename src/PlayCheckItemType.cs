/*
 * Clinic check types numbered explicitly and contiguously from 0 to 9, so each value can serve as
 * a zero-based index.
 */
using UnityEngine;
using TabTale;

public enum PlayCheckItemType
{
    Clinic_ThermometerCheck = 0,
    Clinic_SyringesCheck = 1,
    Clinic_ThornCheck = 2,
    Clinic_ScarCheck = 3,
    Clinic_HurtCheck = 4,
    Clinic_HeartBeatCheck = 5,
    Clinic_SpliceCheck = 6,
    Clinic_MedicineCheck = 7,
    Clinic_PlateCheck = 8,
    Clinic_MagnifierCheck = 9
}
