/*
 * Main dress tabs counted implicitly from Non = 0 up to Base = 5.
 */
using UnityEngine;
using TabTale;

public enum GameDressMainCategory
{
    Non = 0,
    Dressup,
    Makeup,
    Skins,
    Spa,
    Base
}
