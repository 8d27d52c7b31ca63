/*
 * Consumable categories counted up from Non = 0, so DogFood is 2 here while Feed_DogFood is 1 in
 * GameItemId.
 */
using UnityEngine;
using TabTale;

public enum GameConsumeCategory {

    Non = 0,

    Gift,

    DogFood,
    Milk,
    Beef,
    Egg,
    Sausage,
    
    Balloon,
    WaterGun,
    PaperBox,
    Kiss,
    Tennis,
    FlyPate,
    DropBone,
    BigBall,

    //Bedroom
    Bedroom_Radio,
    Bedroom_Nipple,
    Bedroom_Clock,
    Bedroom_Blanket,
    Bedroom_Cubs,

    //new feed
    Cake,
    Popsicle,
    Icecream,
}
