/*
 * Numbers scene items explicitly, grouped by scene in tens: feed 1 to 8, bedroom 10 to 14,
 * bathroom 20 to 24, clinic 30 to 37 and park 40 to 47. Every value is written out, so reordering
 * members leaves the numbers unchanged.
 */
using UnityEngine;

public enum GameItemId
{
	None = 0,

	// Feed
	Feed_DogFood = 1,
	Feed_Milk = 2,
	Feed_Beef = 3,
	Feed_Egg = 4,
	Feed_Sausage = 5,
    Feed_Cake = 6,
    Feed_Popsicle = 7,
    Feed_IceCream = 8,

    // Bedroom
	Bedroom_Radio = 10,
	Bedroom_TableIamp = 11,
	Bedroom_Clock = 12,
	Bedroom_Blankets = 13,
	Bedroom_Cubs = 14,

	// Bathroom
	Bathroom_Brush = 20,
	Bathroom_Sponge = 21,
	Bathroom_Showers = 22,
	Bathroom_Tower = 23,
	Bathroom_Perfume = 24,

	// Clinic
	Clinic_Thermometer = 30,
	Clinic_Syringes = 31,
	Clinic_Heartbeat = 32,
	Clinic_Medication = 33,
	Clinic_Clips = 34,
    Clinic_DrugSpray = 35,
    Clinic_Magnifier = 36,
    Clinic_XrayMachine = 37,
	
	// Park
	Park_Balloon = 40,
	Park_WaterGun = 41,
	Park_PaperBox = 42,
	Park_Kiss = 43,
	Park_TenissBall = 44,
	Park_FlyPlate = 45,
	Park_DropBone = 46,
	Park_BigBall = 47
}
