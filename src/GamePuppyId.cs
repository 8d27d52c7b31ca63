/// <summary>
/// Zero-based puppy ids, from Puppy1 = 0 up to Puppy6 = 5.
/// </summary>
public enum GamePuppyId
{
	PuppyId_Puppy1 = 0,
	PuppyId_Puppy2 = 1,
	PuppyId_Puppy3 = 2,
	PuppyId_Puppy4 = 3,
	PuppyId_Puppy5 = 4,
	PuppyId_Puppy6 = 5
}
