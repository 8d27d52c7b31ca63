/*
 * Store product ids, explicit from Unlock_All = 0 to Hidden_PrincessBell = 12. RemoveAds here is
 * 7, a different number from GameButtonId.Store_RemoveAds, which is 72.
 */
using UnityEngine;
using TabTale;

public enum GameStoreProductId
{
	Unlock_All = 0,
	SceneLimitation_Clinic = 1,
	SceneLimitation_Park = 2,
	SceneLimitation_Bath = 3,
	SceneLimitation_Photo = 4,
	SceneLimitation_Food_Dresses = 5,
	Unlock_Puppies = 6,
	RemoveAds = 7,
	Invitations = 8,
    Jewelry_Hair = 9,             //耳饰/头饰
    Veils_Gloves_Shoes = 10,      //面纱/手套/鞋子
    Hidden_Cinderella = 11,       //灰姑娘
    Hidden_PrincessBell = 12,     //铃铛公主
}
