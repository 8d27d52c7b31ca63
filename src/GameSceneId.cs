/*
 * Scene ids counted implicitly from Non = 0, with Main = 1 through PaintGame = 13.
 */
using UnityEngine;
using TabTale;

public enum GameSceneId
{
	Non = 0,

	Main,
	Map,
	Dress,
	Photo,
	Feed,
	Bedroom,
	Bathroom,
	Clinic,
	Race,
	Park,
    Store,
    Home,
    PaintGame
}
