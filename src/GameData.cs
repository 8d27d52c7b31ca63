/*
 * Holds the game's shared configuration tables and the player's saved progress behind one lazily
 * created instance reached through SharedData. Callers must run Init before anything else. Init
 * builds the static tables in a fixed order, because later builders read tables made by earlier
 * ones, and finishes with LoadRecord, which pulls saved values from PlayerPrefs. Counters, unlock
 * flags and dates are stored under string-hash keys, each with a companion verification entry
 * derived from EncryptionPrefix; a value whose companion does not match is ignored or read as
 * zero. Most persisting helpers only set PlayerPrefs entries and rely on a later SaveRecord to
 * write them to disk.
 */
using UnityEngine;
using System.Collections.Generic;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

using System;

/// <summary>
/// One class holds every table and saved flag, so scenes share state through the single SharedData
/// instance rather than through separate objects. Across the consumable, invitation and scene
/// sections, int.MaxValue is the sentinel for "limit released". It is stored like any other count,
/// so a released item survives restarts as long as its verification entry matches.
/// </summary>
public class GameData
{
	
	#region 处理消耗品计数。一切效果的先决条件
	/// <summary>
	/// Static description of each consumable, keyed by category. GetConsumeRemainingCount reports 0
	/// for any category missing here even when a count is stored, so a category must be registered
	/// through AddConsumeData before its count means anything.
	/// </summary>
	Dictionary<GameConsumeCategory, ConsumeItemData> mConsumeCategoryDatas;
	/// <summary>
	/// Live remaining counts. LoadConsumeCategoryRecord fills them from PlayerPrefs and
	/// SaveCategoryCount updates them. A value of int.MaxValue means the category is permanently
	/// unlimited.
	/// </summary>
	Dictionary<GameConsumeCategory, int> mConsumeRemainingCounts;
	/// <summary>
	/// Fallback counts used only when PlayerPrefs holds no entry for a category. Nothing is written
	/// back at load time, so the default applies again on every launch until the first save for
	/// that category.
	/// </summary>
	Dictionary<GameConsumeCategory, int> mCategoryDefaultCounts;
	/// <summary>
	/// Gift followed by the food, toy and bedroom groups, in that order. LoadConsumeCategoryRecord
	/// walks this list, so any category left out of it is never loaded.
	/// </summary>
	List<GameConsumeCategory> mAllCategorys;
	/// <summary>
	/// Food group. The release-all and all-released checks iterate this list together with the
	/// bedroom group.
	/// </summary>
	List<GameConsumeCategory> mFoodCategorys;
	/// <summary>
	/// Toy group. It is released and checked separately from food through the park toy methods.
	/// </summary>
	List<GameConsumeCategory> mToyCategorys;
	/// <summary>
	/// Bedroom item group. Despite the list name, it is treated exactly like food by the
	/// release-all helpers.
	/// </summary>
	List<GameConsumeCategory> mLockCategorys;
	/// <summary>
	/// Categories lifted from their limit for now only. This list is never persisted, so it is
	/// empty after each launch until AddTempReleaseConsume is called.
	/// </summary>
	List<GameConsumeCategory> mTempReleasedCategorys;
	/// <summary>
	/// Must run before LoadRecord: it creates the count dictionary that LoadConsumeCategoryRecord
	/// adds into and, through InitCategory, the list that drives loading. A second call starts from
	/// fresh dictionaries, so the Add calls below do not collide.
	/// </summary>
	void InitConsumeCategoryDatas()
	{
		// Builds the group lists and default counts first, so they exist before any lookup of
		// those tables.
		InitCategory ();
		mConsumeRemainingCounts = new Dictionary<GameConsumeCategory, int>();
		mConsumeCategoryDatas = new Dictionary<GameConsumeCategory, ConsumeItemData>();
		mTempReleasedCategorys = new List<GameConsumeCategory> ();
		// Gift is registered like every other category, so GetConsumeRemainingCount answers for it
		// and GiftCount can read it.
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Gift, 0, ConsumeShowType.HasShowCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.DogFood, 10, ConsumeShowType.HasShowCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Milk, 10, ConsumeShowType.HasShowCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Beef, 10, ConsumeShowType.HasShowCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Egg, 10, ConsumeShowType.HasShowCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Sausage, 10, ConsumeShowType.HasShowCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Cake, 10, ConsumeShowType.HasShowCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Popsicle, 10, ConsumeShowType.HasShowCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Icecream, 10, ConsumeShowType.HasShowCount, true));
		
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Balloon, 10, ConsumeShowType.HasShowCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.WaterGun, 10, ConsumeShowType.HasShowCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.PaperBox, 10, ConsumeShowType.HasShowCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Kiss, 10, ConsumeShowType.HasShowCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Tennis, 10, ConsumeShowType.HasShowCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.FlyPate, 10, ConsumeShowType.HasShowCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.DropBone, 10, ConsumeShowType.HasShowCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.BigBall, 10, ConsumeShowType.HasShowCount, true));
		
		// The bedroom items use HasHideCount, while food, toys and Gift use HasShowCount. The
		// counting logic in this file does not look at the show type.
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Bedroom_Radio, 10, ConsumeShowType.HasHideCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Bedroom_Nipple, 10, ConsumeShowType.HasHideCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Bedroom_Clock, 10, ConsumeShowType.HasHideCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Bedroom_Blanket, 10, ConsumeShowType.HasHideCount, true));
		AddConsumeData(new ConsumeItemData(GameConsumeCategory.Bedroom_Cubs, 10, ConsumeShowType.HasHideCount, true));
		
	}
	/// <summary>
	/// Dictionary.Add throws on a repeated key, so each category may be registered only once per
	/// InitConsumeCategoryDatas call.
	/// </summary>
	void AddConsumeData(ConsumeItemData data)
	{
		mConsumeCategoryDatas.Add (data.Category, data);
	}

	/// <summary>
	/// Fills the four group lists and the default table. Every category added to mAllCategorys here
	/// also gets a default entry below, so CategoryDefaultCount never falls back to 0 for a known
	/// category.
	/// </summary>
	void InitCategory()
	{
		mFoodCategorys = new List<GameConsumeCategory> ();
		mFoodCategorys.Add (GameConsumeCategory.DogFood);
		mFoodCategorys.Add (GameConsumeCategory.Milk);
		mFoodCategorys.Add (GameConsumeCategory.Beef);
		mFoodCategorys.Add (GameConsumeCategory.Egg);
		mFoodCategorys.Add (GameConsumeCategory.Sausage);
		mFoodCategorys.Add (GameConsumeCategory.Cake);
		mFoodCategorys.Add (GameConsumeCategory.Popsicle);
		mFoodCategorys.Add (GameConsumeCategory.Icecream);

		mToyCategorys = new List<GameConsumeCategory> ();
		mToyCategorys.Add (GameConsumeCategory.Balloon);
		mToyCategorys.Add (GameConsumeCategory.WaterGun);
		mToyCategorys.Add (GameConsumeCategory.PaperBox);
		mToyCategorys.Add (GameConsumeCategory.Kiss);
		mToyCategorys.Add (GameConsumeCategory.Tennis);
		mToyCategorys.Add (GameConsumeCategory.FlyPate);
		mToyCategorys.Add (GameConsumeCategory.DropBone);
		mToyCategorys.Add (GameConsumeCategory.BigBall);

		mLockCategorys = new List<GameConsumeCategory> ();
		mLockCategorys.Add (GameConsumeCategory.Bedroom_Radio);
		mLockCategorys.Add (GameConsumeCategory.Bedroom_Nipple);
		mLockCategorys.Add (GameConsumeCategory.Bedroom_Clock);
		mLockCategorys.Add (GameConsumeCategory.Bedroom_Blanket);
		mLockCategorys.Add (GameConsumeCategory.Bedroom_Cubs);

		// Gift goes first, then each group is appended in list order. The resulting order is the
		// order in which LoadConsumeCategoryRecord reads the categories.
		mAllCategorys = new List<GameConsumeCategory> ();
		mAllCategorys.Add(GameConsumeCategory.Gift);
		foreach (GameConsumeCategory category in mFoodCategorys) {
			mAllCategorys.Add(category);
		}
		foreach (GameConsumeCategory category in mToyCategorys) {
			mAllCategorys.Add(category);
		}
		foreach (GameConsumeCategory category in mLockCategorys) {
			mAllCategorys.Add(category);
		}

		// A default of int.MaxValue starts the category as unlimited on a fresh install; for
		// example, DogFood, Balloon and BigBall need no purchase. A default of 0 starts the
		// category empty. A default of 1 gives a single use: Milk reads 1, and one
		// AddConsumeRemainingCount(Milk, -1) brings it to 0, after which
		// ConsumeHasRemainingCount(Milk) is false.
		mCategoryDefaultCounts = new Dictionary<GameConsumeCategory, int>();
		mCategoryDefaultCounts.Add(GameConsumeCategory.Gift, 0);
		mCategoryDefaultCounts.Add(GameConsumeCategory.DogFood, int.MaxValue);
		mCategoryDefaultCounts.Add(GameConsumeCategory.Milk, 1);
		mCategoryDefaultCounts.Add(GameConsumeCategory.Beef, 0);
		mCategoryDefaultCounts.Add(GameConsumeCategory.Egg, 0);
		mCategoryDefaultCounts.Add(GameConsumeCategory.Sausage, 1);
		mCategoryDefaultCounts.Add(GameConsumeCategory.Cake, 0);
		mCategoryDefaultCounts.Add(GameConsumeCategory.Popsicle, 0);
		mCategoryDefaultCounts.Add(GameConsumeCategory.Icecream, 1);

		mCategoryDefaultCounts.Add(GameConsumeCategory.Balloon, int.MaxValue);
		mCategoryDefaultCounts.Add(GameConsumeCategory.WaterGun, int.MaxValue);
		mCategoryDefaultCounts.Add(GameConsumeCategory.PaperBox, int.MaxValue);
		mCategoryDefaultCounts.Add(GameConsumeCategory.Kiss, 0);
		mCategoryDefaultCounts.Add(GameConsumeCategory.Tennis, 0);
		mCategoryDefaultCounts.Add(GameConsumeCategory.FlyPate, int.MaxValue);
		mCategoryDefaultCounts.Add(GameConsumeCategory.DropBone, 0);
		mCategoryDefaultCounts.Add(GameConsumeCategory.BigBall, int.MaxValue);

		mCategoryDefaultCounts.Add(GameConsumeCategory.Bedroom_Radio, 0);
		mCategoryDefaultCounts.Add(GameConsumeCategory.Bedroom_Nipple, int.MaxValue);
		mCategoryDefaultCounts.Add(GameConsumeCategory.Bedroom_Clock, int.MaxValue);
		mCategoryDefaultCounts.Add(GameConsumeCategory.Bedroom_Blanket, 0);
		mCategoryDefaultCounts.Add(GameConsumeCategory.Bedroom_Cubs, 0);
	}


	/// <summary>
	/// 常规 GameData 跨系统 key 加密措施在这里是无效的，因为这些数据项的加载和存储要跨越到操作系统级别。
	/// 这样就牵涉到所有支持的平台以及版本兼容问题，所以必须在使用这种量的地方进行特殊的额外加密操作。
	/// </summary>
	void LoadConsumeCategoryRecord()
	{
		// Uses Add, so calling this again without re-running InitConsumeCategoryDatas throws on
		// the first duplicate category. LoadRecord is therefore meant to run once per
		// initialisation.
		foreach (GameConsumeCategory category in mAllCategorys) {
			int count = LoadCategoryCount(category);
			mConsumeRemainingCounts.Add(category, count);
		}
	}

	/// <summary>
	/// Three possible outcomes. When no entry exists the default is returned. When the stored
	/// verification matches, the saved count is returned. When it does not match, 0 is returned,
	/// even for a category whose default is unlimited.
	/// </summary>
	int LoadCategoryCount(GameConsumeCategory pCategory)
	{
		// 在 iOS 平台，PlayerPrefs 存储到 OS 级别了。因此为了兼容旧版本，目前无法单一使用 EncryptionPrefix
		string keyFinal = pCategory.ToString ().GetHashCode().ToString();
		if (!PlayerPrefs.HasKey (keyFinal)) {
			return CategoryDefaultCount (pCategory);
		}
		int countValue = PlayerPrefs.GetInt (keyFinal);
		// The companion key hashes the category name plus the verification suffix. The expected
		// value hashes EncryptionPrefix followed by the count's decimal text; for example, a
		// stored 7 is checked against the hash of the prefix joined with "7". Editing either entry
		// alone therefore fails the comparison.
		string verificationKeyFinal = (pCategory.ToString () + VerificationSuffix).GetHashCode ().ToString ();
		int verificationValue = (EncryptionPrefix + countValue.ToString ()).GetHashCode ();
		if (verificationValue == PlayerPrefs.GetInt (verificationKeyFinal)) {
			return countValue;
		}
		return 0;//加载不成功，可能是被篡改过
	}

	/// <summary>
	/// Clamps the count to zero or more, updates memory, then writes both the count entry and its
	/// verification entry. A request of -3 is stored and returned as 0. The method does not call
	/// SaveRecord, so the disk write happens at the next flush.
	/// </summary>
	int SaveCategoryCount(GameConsumeCategory pCategory, int pCount)
	{
		// This is the only lower bound on consumable counts. AddConsumeRemainingCount relies on it
		// to stop spending from going below zero.
		pCount = Mathf.Clamp (pCount, 0, int.MaxValue);
		if (mConsumeRemainingCounts.ContainsKey (pCategory)) {
			mConsumeRemainingCounts [pCategory] = pCount;
		} else {
			mConsumeRemainingCounts.Add (pCategory, pCount);
		}

		// Reads the value back through GetConsumeRemainingCount, so the stored value matches
		// memory only for categories registered in mConsumeCategoryDatas. An unregistered category
		// keeps the new count in memory but has 0 written to PlayerPrefs.
		int valueForWrite = GetConsumeRemainingCount (pCategory);

		string keyForWrtie = pCategory.ToString ().GetHashCode ().ToString ();
		PlayerPrefs.SetInt (keyForWrtie, valueForWrite);

		// Uses the same key and hash scheme that LoadCategoryCount checks. Changing either side
		// alone would make every saved count load as 0.
		string verificationKey = (pCategory.ToString () + VerificationSuffix).GetHashCode ().ToString();
		int verificationValue = (EncryptionPrefix + valueForWrite.ToString ()).GetHashCode ();
		PlayerPrefs.SetInt (verificationKey, verificationValue);
		
		// Returns the clamped request, which is the value callers such as the GiftCount setter
		// cache.
		return pCount;
	}

	/// <summary>
	/// Categories missing from the default table start at 0.
	/// </summary>
	int CategoryDefaultCount(GameConsumeCategory pCategory)
	{
		if (!mCategoryDefaultCounts.ContainsKey (pCategory))
			return 0;
		return mCategoryDefaultCounts [pCategory];
	}
	



	/// <summary>
	/// Both the static registration and a loaded count are required. Before LoadRecord has filled
	/// the counts, every category reads 0.
	/// </summary>
	public int GetConsumeRemainingCount(GameConsumeCategory pCategory)
	{
		if (!mConsumeCategoryDatas.ContainsKey(pCategory) || !mConsumeRemainingCounts.ContainsKey (pCategory)) {
			return 0;
		}
		return mConsumeRemainingCounts [pCategory];
	}
	
	/// <summary>
	/// Adds pCount, which may be negative, to the current count and persists the result. It returns
	/// the new clamped count, or 0 when nothing changed. For example, Sausage at 1 with pCount -1
	/// becomes 0 and returns 0; with pCount 4 it becomes 5 and returns 5.
	/// </summary>
	public int AddConsumeRemainingCount(GameConsumeCategory pCategory, int pCount)
	{
		// 此时 GameConsumeCategory.Gift 是特殊种类，不进入 mConsumeRemainingCounts
		if (pCategory != GameConsumeCategory.Gift && !mConsumeRemainingCounts.ContainsKey (pCategory)) {
			return 0;
		}

		// Covers both permanent and temporary release. While a category is temporarily released,
		// spending does not reduce its stored count, so the player keeps the full count once the
		// temporary release is cleared.
		if (ConsumeCountLimitationIsReleased (pCategory)) {
			return 0;
		}

		int oldValue = GetConsumeRemainingCount (pCategory);
		oldValue += pCount;

		return SaveCategoryCount (pCategory, oldValue);
	}

	/// <summary>
	/// Released categories always count as available, whatever their stored number. Otherwise any
	/// positive count is enough.
	/// </summary>
	public bool ConsumeHasRemainingCount(GameConsumeCategory pCategory)
	{
		if (ConsumeCountLimitationIsReleased (pCategory)) {
			return true;
		}

		int remainingCount = GetConsumeRemainingCount(pCategory);
		return remainingCount > 0;
	}

	/// <summary>
	/// The temporary list is checked first so that a temporarily released category reports released
	/// without a dictionary lookup of its count.
	/// </summary>
	public bool ConsumeCountLimitationIsReleased (GameConsumeCategory pCategory)
	{
		if(isTempeleasedConsume(pCategory)) 
			return true;

		int remainingCount = GetConsumeRemainingCount (pCategory);
		return remainingCount == int.MaxValue;
	}

	/// <summary>
	/// Stores int.MaxValue through the normal save path, so the release persists with a valid
	/// verification entry. It is not flushed until SaveRecord runs.
	/// </summary>
	public void ConsumeReleaseRemainingCountLimitation (GameConsumeCategory pCategory)
	{
		SaveCategoryCount (pCategory, int.MaxValue);
	}

	/// <summary>
	/// Covers the food and bedroom groups only. Toys are released by
	/// ConsumeReleaseParkToyLimitation, and Gift is never released here.
	/// </summary>
	public void ConsumeReleaseAllRemainingCountsLimitation()
	{
		foreach (GameConsumeCategory item in mFoodCategorys) {
			ConsumeReleaseRemainingCountLimitation (item);
		}

		foreach (GameConsumeCategory item in mLockCategorys) {
			ConsumeReleaseRemainingCountLimitation (item);
		}
	}

	/// <summary>
	/// Checks exactly the groups that ConsumeReleaseAllRemainingCountsLimitation releases. It
	/// returns false at the first category still limited; a temporarily released category counts as
	/// released.
	/// </summary>
	public bool ConsumeAllCountsLimitationIsReleased()
	{
		foreach (GameConsumeCategory item in mFoodCategorys) {
			if(!ConsumeCountLimitationIsReleased(item)){
				return false;
			}
		}
		
		foreach (GameConsumeCategory item in mLockCategorys) {
			if(!ConsumeCountLimitationIsReleased(item)){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Releases every toy category to int.MaxValue. The park product bundle uses this path.
	/// </summary>
	public  void ConsumeReleaseParkToyLimitation()
	{
		foreach (GameConsumeCategory item in mToyCategorys) {
			   ConsumeReleaseRemainingCountLimitation(item);
		}
	}

	/// <summary>
	/// True only when every toy category is released, temporarily or permanently.
	/// </summary>
	public bool ConsumeParkToyLimitationIsReleased()
	{
		foreach (GameConsumeCategory item in mToyCategorys) {
			if(!ConsumeCountLimitationIsReleased(item)){
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Goes through the limit-checked add, so no analytics events are sent. GiftAdd is the path
	/// that reports each unit.
	/// </summary>
	public void AddConsumeGiftCount(int pCount)
	{
		AddConsumeRemainingCount (GameConsumeCategory.Gift, pCount);
	}

	public void ClearTempReleaseConsume(){
		mTempReleasedCategorys.Clear (); 
	}

	/// <summary>
	/// Prevents duplicates, so one RemoveTempReleaseConsume call fully undoes any number of Add
	/// calls.
	/// </summary>
	public void AddTempReleaseConsume(GameConsumeCategory pCategory)
	{
		if (!mTempReleasedCategorys.Contains (pCategory)) {
			mTempReleasedCategorys.Add(pCategory);
		}
	}
	/// <summary>
	/// Removing a category that is not in the list does nothing.
	/// </summary>
	public void RemoveTempReleaseConsume(GameConsumeCategory pCategory)
	{
		if (mTempReleasedCategorys.Contains (pCategory)) {
			mTempReleasedCategorys.Remove(pCategory);
		}
	}
	bool isTempeleasedConsume(GameConsumeCategory pCategory)
	{
		return  mTempReleasedCategorys.Contains (pCategory);
	}



	/// <summary>
	/// Returns null for a category that was never registered, so callers must check for null before
	/// using the data.
	/// </summary>
	public ConsumeItemData getConsumeItemData(GameConsumeCategory pConsumeID)
	{
		if (mConsumeCategoryDatas.ContainsKey (pConsumeID)) {
			return mConsumeCategoryDatas[pConsumeID];
		}
		return null;
	}

	#endregion

	#region 记录游戏运行次数和持续时间
	/// <summary>
	/// Stored under a plain key without hashing or verification, unlike the consumable counts.
	/// </summary>
	string mSessionNumberKey = "session_number";
	int mSessionNumber = 0;
	/// <summary>
	/// Every assignment writes the value and flushes PlayerPrefs to disk at once.
	/// </summary>
	public int SessionNumber{
		get{ return mSessionNumber;}
		set{ 
			 mSessionNumber = value;
			savemSessionNumber();
		}
	}
	void savemSessionNumber()
	{
		PlayerPrefs.SetInt (mSessionNumberKey, mSessionNumber);
		SaveRecord();
	}
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 when the key is missing, so a fresh install starts at session
	/// 0.
	/// </summary>
	void loadSessionNumber()
	{
		mSessionNumber = PlayerPrefs.GetInt (mSessionNumberKey);
	}

	// 单次游戏持续时长
	string mGameDurationKey = "game_duration";
	float mGameDuration = 0;
	/// <summary>
	/// Like SessionNumber, each assignment persists and flushes immediately. Frequent assignment
	/// means frequent disk writes.
	/// </summary>
	public float GameDuration{
		get{ return mGameDuration;}
		set{ 
			mGameDuration = value;
			saveGameDuration();
		}
	}
	void saveGameDuration()
	{
		PlayerPrefs.SetFloat (mGameDurationKey, mGameDuration);
		SaveRecord();
	}
	/// <summary>
	/// A missing key reads as 0 seconds.
	/// </summary>
	void loadGameDuration()
	{
		mGameDuration = PlayerPrefs.GetFloat (mGameDurationKey);
	}
	#endregion

	/// <summary>
	/// Plain, unhashed key for the first-race flag.
	/// </summary>
	private string mIsFristEnterRaceKey = "_IsFristEnterRace";
	/// <summary>
	/// 1 means the first race has not happened yet. LoadIsFristRace restores it from PlayerPrefs.
	/// </summary>
	private int mIsFristEnterRace = 1;
	#region ==GameData Implement==
	/// <summary>
	/// Created lazily on first access. The getter does not call Init, so the tables stay null until
	/// some caller runs Init on this instance.
	/// </summary>
	static GameData mSharedInstance = null;
	public static GameData SharedData {
		get {
			if (mSharedInstance == null) {
				mSharedInstance = new GameData ();
				// An empty prefix makes the first EncryptionPrefix read fetch the platform UUID,
				// because string.IsNullOrEmpty treats empty like null.
				mSharedInstance.mEncryptionPrefix = string.Empty;
			}
			return mSharedInstance;
		}
	}
	
	
	GamePuppyId mCurSelectPuppy = GamePuppyId.PuppyId_Puppy1;
	public GamePuppyId CurSelectPuppy {
		get{ 
			return mCurSelectPuppy;
		}
		set{ 
			mCurSelectPuppy = value;
		}	
	}

	public GameSceneId targetSceneIdToPainting;

	/// <summary>
	/// 0 means the game has not been opened before. LoadRecrodVersion loads this value, and a
	/// missing key reads as 0, so a fresh install reports true.
	/// </summary>
	private int mFristOpenGame = 0;
	public bool IsFirstOpenGame{
		get { return mFristOpenGame == 0; }
		set {
			// Inverts the bool into the stored integer: true stores 0 and false stores 1. The
			// setter then flushes immediately.
			mFristOpenGame = value ? 0 : 1;
			PlayerPrefs.SetInt("isFristOpenGame", mFristOpenGame);
			SaveRecord();
		}
	}

	public bool mFristTutorialShowed;
	
	/// <summary>
	/// Built in initSelectPuppyData. The property returns the live dictionary, so callers share and
	/// can modify it.
	/// </summary>
	private Dictionary<GamePuppyId, string> mSelectPuppyButtonNames;
	public Dictionary<GamePuppyId, string> SelectPuppyButtonNames {
		get{
			return mSelectPuppyButtonNames;
		}
	}
	
	private Dictionary<GamePuppyId, GameButtonId> mPuppyButtonIds;
	public Dictionary<GamePuppyId, GameButtonId> PuppyButtonIds {
		get{
			return mPuppyButtonIds;
		}
	}
	
	/// <summary>
	/// Per-puppy map from the base UI category names ("body", "ear", "tail") to that puppy's
	/// default part names.
	/// </summary>
	private Dictionary<GamePuppyId, Dictionary<string, string>> mPuppyBaseDress;
	public Dictionary<GamePuppyId, Dictionary<string, string>> PuppyBaseDress {
		get{
			return mPuppyBaseDress;
		}
	}
	
	
	/// <summary>
	/// A cache only. The getter re-reads the consumable count every time, so the Gift entry in the
	/// consumable tables is the real source.
	/// </summary>
	int mGiftCount = 0;
	public int GiftCount {
		get {
			mGiftCount = GetConsumeRemainingCount(GameConsumeCategory.Gift);
			return mGiftCount;
		}
		set {
			// Goes through SaveCategoryCount, so a negative value is stored as 0. The setter does
			// not flush to disk.
			mGiftCount = SaveCategoryCount(GameConsumeCategory.Gift, value);
		}
	}


	/// <summary>
	/// Sends one analytics event per unit, then applies the change. GiftAdd(3) sends three
	/// "Gift_Earned" events, and GiftAdd(-2) sends two "Gift_Used" events. A count of 0 enters the
	/// else branch but loops zero times.
	/// </summary>
	public void GiftAdd(int count)
	{
		if (count > 0) {
			for (int i = 0; i < count; ++i) {
				Dictionary<string, object> param = new Dictionary<string,object> ();
				param.Add ("Earned", "Earned");
				TallenorAdRewardController.SharedController.ActivitiesNumberCount ("Gift_Earned", param);
			}
		} else {
			for (int i = 0; i < Mathf.Abs(count); ++i) {
				Dictionary<string, object> param = new Dictionary<string,object> ();
				param.Add ("Click", "Click");
				TallenorAdRewardController.SharedController.ActivitiesNumberCount ("Gift_Used", param);
			}
		}
		// Ignores release state, unlike AddConsumeRemainingCount. The sum is clamped by the
		// setter, so with 2 gifts GiftAdd(-5) gives -3, which is stored as 0.
		mGiftCount = GiftCount + count;
		GiftCount = mGiftCount;
	}
	
	
	public int mFeedStarCount = 0;

	/// <summary>
	/// Always Park, matching the one scene that IsSceneAllowEnter opens through invitations.
	/// </summary>
	public GameSceneId InvitationAllowSceneId {
		get {
			return GameSceneId.Park;
		}
	}
	
	//Common Save Load string
	string VerificationSuffix {
		// The text appended to a key name before hashing, which produces the companion
		// verification key for every guarded entry.
		get{
			return mVerificationSuffix;
		}
	}
		

	/// <summary>
	/// Depends on mDressCategoryStepInfos, so it must run after InitDressUICategoryInfos. Ear and
	/// tail are inserted in a different order for the first puppy, but that affects only
	/// enumeration order, not lookups.
	/// </summary>
	void initSelectPuppyData ()
	{
		mSelectPuppyButtonNames = new Dictionary<GamePuppyId, string> ();
		mSelectPuppyButtonNames.Add (GamePuppyId.PuppyId_Puppy1, "puppy_map_select_bg_btn_01");
		mSelectPuppyButtonNames.Add (GamePuppyId.PuppyId_Puppy2, "puppy_map_select_bg_btn_02");
		mSelectPuppyButtonNames.Add (GamePuppyId.PuppyId_Puppy3, "puppy_map_select_bg_btn_03");
		mSelectPuppyButtonNames.Add (GamePuppyId.PuppyId_Puppy4, "puppy_map_select_bg_btn_04");
		mSelectPuppyButtonNames.Add (GamePuppyId.PuppyId_Puppy5, "puppy_map_select_bg_btn_05");
		mSelectPuppyButtonNames.Add (GamePuppyId.PuppyId_Puppy6, "puppy_map_select_bg_btn_06");

		mPuppyButtonIds = new Dictionary<GamePuppyId, GameButtonId> ();
		mPuppyButtonIds.Add (GamePuppyId.PuppyId_Puppy1, GameButtonId.Map_Select_Puppy1);
		mPuppyButtonIds.Add (GamePuppyId.PuppyId_Puppy2, GameButtonId.Map_Select_Puppy2);
		mPuppyButtonIds.Add (GamePuppyId.PuppyId_Puppy3, GameButtonId.Map_Select_Puppy3);
		mPuppyButtonIds.Add (GamePuppyId.PuppyId_Puppy4, GameButtonId.Map_Select_Puppy4);
		mPuppyButtonIds.Add (GamePuppyId.PuppyId_Puppy5, GameButtonId.Map_Select_Puppy5);
		mPuppyButtonIds.Add (GamePuppyId.PuppyId_Puppy6, GameButtonId.Map_Select_Puppy6);

		mPuppyBaseDress = new Dictionary<GamePuppyId, Dictionary<string, string>> ();
		Dictionary<string, string> puppy1BaseDress = new Dictionary<string, string> ();
		puppy1BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Body], "body_001");
		puppy1BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Tail], "tail_001");
		puppy1BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Ear], "ear_001");
		mPuppyBaseDress.Add (GamePuppyId.PuppyId_Puppy1, puppy1BaseDress);
		
		Dictionary<string, string> puppy2BaseDress = new Dictionary<string, string> ();
		puppy2BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Body], "body_002");
		puppy2BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Ear], "ear_002");
		puppy2BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Tail], "tail_002");
		mPuppyBaseDress.Add (GamePuppyId.PuppyId_Puppy2, puppy2BaseDress);

		Dictionary<string, string> puppy3BaseDress = new Dictionary<string, string> ();
		puppy3BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Body], "body_003");
		puppy3BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Ear], "ear_003");
		puppy3BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Tail], "tail_003");
		mPuppyBaseDress.Add (GamePuppyId.PuppyId_Puppy3, puppy3BaseDress);
		
		Dictionary<string, string> puppy4BaseDress = new Dictionary<string, string> ();
		puppy4BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Body], "body_004");
		puppy4BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Ear], "ear_004");
		puppy4BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Tail], "tail_004");
		mPuppyBaseDress.Add (GamePuppyId.PuppyId_Puppy4, puppy4BaseDress);
		
		Dictionary<string, string> puppy5BaseDress = new Dictionary<string, string> ();
		puppy5BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Body], "body_005");
		puppy5BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Ear], "ear_005");
		puppy5BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Tail], "tail_005");
		mPuppyBaseDress.Add (GamePuppyId.PuppyId_Puppy5, puppy5BaseDress);
		
		Dictionary<string, string> puppy6BaseDress = new Dictionary<string, string> ();
		puppy6BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Body], "body_006");
		puppy6BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Ear], "ear_006");
		puppy6BaseDress.Add (mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Tail], "tail_006");
		mPuppyBaseDress.Add (GamePuppyId.PuppyId_Puppy6, puppy6BaseDress);
	}
	
	/// <summary>
	/// The call order encodes dependencies. The music tables are independent. Character animations
	/// must exist before InitDressConfigurationInfos hands the dress pose player to the dress
	/// manager. Consumables, store products and scene limits must exist before LoadRecord reads
	/// saved state into them.
	/// </summary>
	public void Init ()
	{
		//==Initialization========================
		//Init bgm info
		InitBgMusicInfos ();
		
		// Builds mCharacterDressPoseAnimPlayerData, which InitDressConfigurationInfos reads three
		// steps later.
		InitMainCharacerInfos ();
		// Builds mDressCategoryStepInfos, which the dress configuration and puppy selection steps
		// index into.
		InitDressUICategoryInfos ();
		InitDressConfigurationInfos ();
		// Must precede LoadRecord, which iterates mAllCategorys and fills the count dictionary
		// created here.
		InitConsumeCategoryDatas();
		// Reads EncryptionPrefix for each product and creates the scene and puppy lock tables that
		// LoadRecord later overlays with saved values.
		InitStoreProductInfos ();
		InitSceneAnimFlowInfos();

		InitSceneSignAnimInfos ();
		InitClinicSceneAnimData ();
		initItemsData ();
		// Needs the Base category names from step 531.
		initSelectPuppyData ();
		
		// Must come last because it writes saved values into the tables built above.
		LoadRecord ();
	}
	
	
	/// <summary>
	/// Cached after the first read. Every verification value in this class depends on it, so if the
	/// platform UUID changes, all guarded entries fail their checks and fall back to defaults, 0 or
	/// false.
	/// </summary>
	string mEncryptionPrefix;
	public string EncryptionPrefix {
		get {
			if (string.IsNullOrEmpty (mEncryptionPrefix)) {
				mEncryptionPrefix = TallenorPlatformSpecialSettings.UUID;
			}
			return mEncryptionPrefix;
		}
	}
	
	/// <summary>
	/// Set by LoadRecord from the version comparison. Callers may clear it through
	/// IsFristCheckNewVersion once they have handled the new-version case.
	/// </summary>
	bool mIsFirstCheckNewVersion = true;
	
	/// <summary>
	/// The record version this build writes. It is compared with the loaded version to detect a
	/// fresh install or an upgrade.
	/// </summary>
	const int mRecordVersion  = 1; //gameData 版本号
	/// <summary>
	/// -1 when no version key existed at load time. It keeps the value read at load time even after
	/// UpdateRecordVersion writes the current version.
	/// </summary>
	int mLoadedRecordVersion;
	string mRecordVersionKey = "record_version";
	
	/// <summary>
	/// Restores the first-race flag from PlayerPrefs, defaulting to 1 when the key is missing.
	/// </summary>
	void LoadIsFristRace(){
		if (PlayerPrefs.HasKey (mIsFristEnterRaceKey)) {
			mIsFristEnterRace = PlayerPrefs.GetInt (mIsFristEnterRaceKey);
		} else {
			mIsFristEnterRace = 1;
		}
	}

	/// <summary>
	/// Writes 0 and flushes but leaves mIsFristEnterRace unchanged. The in-memory value changes
	/// only through the IsFristEnterRace setter, so both are needed to update the current session
	/// and the next launch.
	/// </summary>
	public void saveFristRace(){
		PlayerPrefs.SetInt (mIsFristEnterRaceKey, 0);
		SaveRecord ();
	}

	public int IsFristEnterRace{
		get { return mIsFristEnterRace; }
		set { mIsFristEnterRace = value; }
	}

	/// <summary>
	/// Reads all saved state into tables that Init has just built. Each guarded loader checks its
	/// verification entry against EncryptionPrefix.
	/// </summary>
	public void LoadRecord ()
	{
		loadSessionNumber();
		loadGameDuration();
		// Must run before UpdateRecordVersion, which decides from the loaded version whether to
		// write the current one.
		LoadRecrodVersion();
		// Writes the current version when it differs. mLoadedRecordVersion keeps the old value, so
		// RecordVersionIsChanged stays true for the rest of the session.
		UpdateRecordVersion();
		InvitationLoadRemainingTimes ();
		LoadRemoveAdsState ();
		// Overlays the saved unlock flags onto the defaults that InitStoreProductInfos set, where
		// only the first puppy starts unlocked.
		LoadPuppyLimitation();
		// Can only turn scenes on; a saved "locked" value leaves the default lock in place.
		LoadSceneLimitation();
		LoadConsumeCategoryRecord();
		LoadIsFristRace ();

		// Each product restores its own purchase status. The item data receives EncryptionPrefix
		// at construction, so it can check its own entries.
		foreach (TallenorStoreProductItemData productData in mStoreProductDatas) {
			 productData.LoadPurchaseStatus();
		}
		// After InitStoreProductInfos this dictionary is empty, so this loop restores nothing
		// unless hidden products are added elsewhere.
		foreach (TallenorStoreProductItemData productData in mHiddenProductDatas.Values) {
			productData.LoadPurchaseStatus();
		}
		
		// True on a fresh install (-1) and after a version change, false when the loaded version
		// equals the current one.
		mIsFirstCheckNewVersion = (mLoadedRecordVersion == mRecordVersion) ? false : true;
	}
	
	
	
	/// <summary>
	/// PlayerPrefs.Save writes pending changes to disk. The consumable, invitation, scene, ads and
	/// puppy save helpers only set values and depend on a call to this method, directly or through
	/// a setter that calls it.
	/// </summary>
	public void SaveRecord ()
	{
		//==Save==========
		PlayerPrefs.Save();
	}
	
	
	
	/// <summary>
	/// Also true on a fresh install, because -1 never equals the current version.
	/// </summary>
	public bool RecordVersionIsChanged {
		get{ 
			return  (mLoadedRecordVersion == mRecordVersion) ? false : true;
		}
	}
	
	public bool IsFristCheckNewVersion {
		get {
			return mIsFirstCheckNewVersion;
		}
		set {
			mIsFirstCheckNewVersion = value;
		}
	}
	
	/// <summary>
	/// True only when no version key existed at load time. A later UpdateRecordVersion does not
	/// change the answer within the session.
	/// </summary>
	public bool RecordIsNewInstalled {
		get{ 
			return mLoadedRecordVersion < 0;
		}
	}
	
	/// <summary>
	/// Also loads the first-open flag, so IsFirstOpenGame is correct only after LoadRecord has run.
	/// </summary>
	void LoadRecrodVersion ()
	{
		if (PlayerPrefs.HasKey (mRecordVersionKey)) {
			mLoadedRecordVersion = PlayerPrefs.GetInt (mRecordVersionKey);
		} else {
			mLoadedRecordVersion = -1;
		}
		mFristOpenGame = PlayerPrefs.GetInt ("isFristOpenGame");
	}

	/// <summary>
	/// Writes and flushes only when the stored version differs, so a normal launch costs no write
	/// here.
	/// </summary>
	void UpdateRecordVersion ()
	{
		if (!RecordVersionIsChanged) {
			return ;
		}
		PlayerPrefs.SetInt (mRecordVersionKey, mRecordVersion);
		SaveRecord ();
	}
	
	#endregion
	
	#region ==========Dress Up Config Implement=============
	/** Dress Category**/
	string mVerificationSuffix = "_verification";
	/// <summary>
	/// Main category → sub-category → UI category name. Base and Dressup both map Body, Ear and
	/// Tail to the same strings, which is why GetCategoryName gets the same answer whichever of the
	/// two it finds first.
	/// </summary>
	Dictionary<GameDressMainCategory, Dictionary<GameDressSubCategory, string>> mDressCategoryStepInfos;
	/// <summary>
	/// The main categories to step through. InitDressUICategoryInfos sets it to Dressup alone.
	/// </summary>
	GameDressMainCategory[] mDressCategoryStepOrders;
	/// <summary>
	/// UI category names whose worn item may be removed. The set is filled with every Dressup
	/// sub-category except body, ear and tail.
	/// </summary>
	HashSet<string> mDressAllowCleanUICategories;
	HashSet<string> mDressAllowShowSuitUICategories;
	
	/// <summary>
	/// Names that may receive makeup. It holds five Makeup names plus the Spa cleanser, matching
	/// the keys of mDressMakeUpIndex and mDressMakeUpPropName exactly.
	/// </summary>
	HashSet<string> mDressAllowMakuupCategories;
	HashSet<string> mDressOnceMakeUpCategories;
	HashSet<string> mDressMakeUpEaseMode;
	Dictionary<string, int> mDressMakeUpIndex;
	Dictionary<string, string> mDressMakeUpPropName;
	List<string> mDressSupportChangeColorCategories;
	/// <summary>
	/// Twelve slider positions, each starting at the midpoint 0.5. The field is public, so other
	/// code reads and writes it directly.
	/// </summary>
	public float[] mUisliderValue = new float[] { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f };
	/// <summary>
	/// Color.clear has all four components at 0.
	/// </summary>
	Color mCurrentPlayerSkinColor = Color.clear;
	/// <summary>
	/// Builds the category tables and the lookup sets derived from them. It also sets up the
	/// popularity and palette fields declared further down, so those are null until this method
	/// runs.
	/// </summary>
	void InitDressUICategoryInfos ()
	{
		mDressCategoryStepInfos = new Dictionary<GameDressMainCategory, Dictionary<GameDressSubCategory, string>> ();
		
		Dictionary<GameDressSubCategory, string> baseStepInfos = new Dictionary<GameDressSubCategory, string> ();
		baseStepInfos.Add (GameDressSubCategory.Body, "body");
		baseStepInfos.Add (GameDressSubCategory.Ear, "ear");
		baseStepInfos.Add (GameDressSubCategory.Tail, "tail");

		mDressCategoryStepInfos.Add (GameDressMainCategory.Base, baseStepInfos);
		
		// A fresh dictionary is assigned before reuse, so the Base entry above keeps its own three
		// names and is not affected by the Dressup additions.
		baseStepInfos = new Dictionary<GameDressSubCategory, string> ();
		baseStepInfos.Add (GameDressSubCategory.Body, "body");
		baseStepInfos.Add (GameDressSubCategory.Ear, "ear");
		baseStepInfos.Add (GameDressSubCategory.Tail, "tail");

		baseStepInfos.Add (GameDressSubCategory.Outfit, "outfits");
		baseStepInfos.Add (GameDressSubCategory.Suit, "suit");
		baseStepInfos.Add (GameDressSubCategory.Headgear, "headgear");
		baseStepInfos.Add (GameDressSubCategory.Glass, "glass");
		baseStepInfos.Add (GameDressSubCategory.Choker, "choker");
		baseStepInfos.Add (GameDressSubCategory.Shoes, "shoes");
		baseStepInfos.Add (GameDressSubCategory.Ornaments, "ornaments");
		baseStepInfos.Add (GameDressSubCategory.Dress, "dress");
		
		mDressCategoryStepInfos.Add(GameDressMainCategory.Dressup, baseStepInfos);

		baseStepInfos = new Dictionary<GameDressSubCategory, string> ();
		baseStepInfos.Add (GameDressSubCategory.eyebrow, "eyebrow");
		baseStepInfos.Add (GameDressSubCategory.lipstick, "lipstick");
		baseStepInfos.Add (GameDressSubCategory.lip_gloss, "lip_gloss");
		baseStepInfos.Add (GameDressSubCategory.cheek, "cheek");
		baseStepInfos.Add (GameDressSubCategory.eyeshadow, "eyeshadow");
		baseStepInfos.Add (GameDressSubCategory.eyeliner, "eyeliner");
		baseStepInfos.Add (GameDressSubCategory.eyelash, "eyelash");
		baseStepInfos.Add (GameDressSubCategory.eyecolor, "eyecolor");
		baseStepInfos.Add (GameDressSubCategory.painting, "painting");
		
		mDressCategoryStepInfos.Add(GameDressMainCategory.Makeup, baseStepInfos);

		
		baseStepInfos = new Dictionary<GameDressSubCategory, string> ();
		baseStepInfos.Add (GameDressSubCategory.cleanser, "cleanser");
		baseStepInfos.Add (GameDressSubCategory.corneum, "corneum");
		baseStepInfos.Add (GameDressSubCategory.pimple, "pimple");
		baseStepInfos.Add (GameDressSubCategory.mask, "mask");
		baseStepInfos.Add (GameDressSubCategory.steam, "steam");
		baseStepInfos.Add (GameDressSubCategory.pouch, "pouch");
		baseStepInfos.Add (GameDressSubCategory.concealer, "concealer");
		baseStepInfos.Add (GameDressSubCategory.perfume, "perfume");
		
		mDressCategoryStepInfos.Add(GameDressMainCategory.Spa, baseStepInfos);

        baseStepInfos = new Dictionary<GameDressSubCategory, string>();
        baseStepInfos.Add(GameDressSubCategory.Skin, "skin");

        mDressCategoryStepInfos.Add(GameDressMainCategory.Skins, baseStepInfos);

        // Contains only Dressup, so step-driven UI walks a single main category.
        mDressCategoryStepOrders = new GameDressMainCategory[]{
			GameDressMainCategory.Dressup,
		};

		mDressAllowCleanUICategories = new HashSet<string> ();
		mDressAllowCleanUICategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Dress]);
		mDressAllowCleanUICategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Headgear]);
		mDressAllowCleanUICategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Suit]);
		mDressAllowCleanUICategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Ornaments]);
		mDressAllowCleanUICategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Glass]);
		mDressAllowCleanUICategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Choker]);
		mDressAllowCleanUICategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Shoes]);
		mDressAllowCleanUICategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Outfit]);

		// Left empty, so DressAllowShowSuitUICategories returns false for every name.
		mDressAllowShowSuitUICategories = new HashSet<string> ();

		// The Spa cleanser sits alongside the Makeup names, so makeup-style painting also applies
		// to the cleanser step.
		mDressAllowMakuupCategories = new HashSet<string> ();
		mDressAllowMakuupCategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.lip_gloss]);
		mDressAllowMakuupCategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.cheek]);
		mDressAllowMakuupCategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.eyeshadow]);
		mDressAllowMakuupCategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.lipstick]);
		mDressAllowMakuupCategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.eyeliner]);
		mDressAllowMakuupCategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Spa] [GameDressSubCategory.cleanser]);

		// Indices used by makeup drawing. Cleanser reuses index 0, the same as lip_gloss. Because
		// the keys are the distinct strings "cleanser" and "lip_gloss", the two entries do not
		// collide.
		mDressMakeUpIndex = new Dictionary<string, int> ();
		mDressMakeUpIndex.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.lip_gloss], 0);
		mDressMakeUpIndex.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.cheek], 1);
		mDressMakeUpIndex.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.eyeshadow], 2);
		mDressMakeUpIndex.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.lipstick], 3);
		mDressMakeUpIndex.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.eyeliner], 4);
		mDressMakeUpIndex.Add (mDressCategoryStepInfos [GameDressMainCategory.Spa] [GameDressSubCategory.cleanser], 0);
		
		// Empty, so DressUICategoryAllowOnceMakeup returns false for every name.
		mDressOnceMakeUpCategories = new HashSet<string> ();
		
		// Only the concealer step uses ease mode.
		mDressMakeUpEaseMode = new HashSet<string> ();
		mDressMakeUpEaseMode.Add (mDressCategoryStepInfos [GameDressMainCategory.Spa] [GameDressSubCategory.concealer]);
		
		mDressMakeUpPropName = new Dictionary<string, string> ();
		mDressMakeUpPropName.Add (mDressCategoryStepInfos [GameDressMainCategory.Spa] [GameDressSubCategory.cleanser], "Prop/cleanser");
		mDressMakeUpPropName.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.lipstick], "Prop/lipsticks");
		mDressMakeUpPropName.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.lip_gloss], "Prop/lip_gloss");
		mDressMakeUpPropName.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.cheek], "Prop/blushbrush");
		mDressMakeUpPropName.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.eyeliner], "Prop/eyeliner");
		mDressMakeUpPropName.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.eyeshadow], "Prop/eyeshadowbrush");
		
		// A List rather than a set, so GetDressSupportChangeColor does a linear scan. With seven
		// entries that cost is negligible.
		mDressSupportChangeColorCategories = new List<string> ();
		mDressSupportChangeColorCategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Choker]);
		mDressSupportChangeColorCategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Dress]);
		mDressSupportChangeColorCategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Headgear]);
		mDressSupportChangeColorCategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Ornaments]);
		mDressSupportChangeColorCategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Shoes]);
		mDressSupportChangeColorCategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Suit]);
		mDressSupportChangeColorCategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Outfit]);

		// Popularity tracking starts with eyelash only, flagged false. ResetPopularValue sets
		// every flag in this map back to false.
		mDressAddPopularValueCategories = new Dictionary<string, bool> ();
		mDressAddPopularValueCategories.Add (mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.eyelash], false);
		
		// Left empty, so UpdateDressPopularValue adds no per-category bonus.
		mDressCategoryPopularValue = new Dictionary<string, int> ();
		
		mDressColorSliderDefaultPalette = "party_dressup_ui_biansetiao1";
		// Left empty, so GetDressColorSliderPalette always returns the default palette.
		mDressColorSliderPalettes = new Dictionary<string, string> ();
	}
	
	/// <summary>
	/// Returns the stored inner dictionary itself, so changes made by a caller alter the shared
	/// configuration.
	/// </summary>
	public Dictionary<GameDressSubCategory, string> DressUISubCategoryInfos (GameDressMainCategory pMainCategory)
	{
		if (!mDressCategoryStepInfos.ContainsKey (pMainCategory)) {
			return null;
		}
		return mDressCategoryStepInfos [pMainCategory];
	}
	
	public GameDressMainCategory[] DressCategoryStepOrders {
		get {
			return mDressCategoryStepOrders;
		}
	}
	
	/// <summary>
	/// A null or empty name is rejected before the set lookup. The same guard is used in each of
	/// the predicate methods below.
	/// </summary>
	public bool DressUICategoryAllowCleaned (string pUICategoryName)
	{
		return !string.IsNullOrEmpty (pUICategoryName) && mDressAllowCleanUICategories.Contains (pUICategoryName);
	}
	
	public bool DressAllowShowSuitUICategories (string pUICategoryName)
	{
		return !string.IsNullOrEmpty (pUICategoryName) && mDressAllowShowSuitUICategories.Contains (pUICategoryName);
	}
	
	
	public bool DressUICategoryAllowMakeup (string pUICategoryName)
	{
		return !string.IsNullOrEmpty (pUICategoryName) && mDressAllowMakuupCategories.Contains (pUICategoryName);
	}
	
	public bool DressUICategoryAllowOnceMakeup (string pUICategoryName)
	{
		return !string.IsNullOrEmpty (pUICategoryName) && mDressOnceMakeUpCategories.Contains (pUICategoryName);
	}
	
	public bool DressUICategoryMakeupEaseMode (string pUICategoryName)
	{
		return !string.IsNullOrEmpty (pUICategoryName) && mDressMakeUpEaseMode.Contains (pUICategoryName);
	}
	
	/// <summary>
	/// An empty name returns 0. A non-empty name missing from the index throws
	/// KeyNotFoundException, so callers should first confirm the name with
	/// DressUICategoryAllowMakeup, which holds the same six names.
	/// </summary>
	public int GetDressMakeUpIndex (string pUICategoryName)
	{
		if (string.IsNullOrEmpty (pUICategoryName)) {
			return 0;
		}
		return mDressMakeUpIndex [pUICategoryName];
	}
	
	/// <summary>
	/// Has the same six keys and the same rules: an empty name gives string.Empty, and any other
	/// unknown name throws KeyNotFoundException.
	/// </summary>
	public string GetDressMakeUpPropName (string pUICategoryName)
	{
		if (string.IsNullOrEmpty (pUICategoryName)) {
			return string.Empty;
		}
		return mDressMakeUpPropName [pUICategoryName];
	}
	
	
	public bool GetDressSupportChangeColor (string pUICategoryName)
	{
		return !string.IsNullOrEmpty (pUICategoryName) && mDressSupportChangeColorCategories.Contains (pUICategoryName);
	}
	
	string mDressColorSliderDefaultPalette;
	Dictionary<string, string> mDressColorSliderPalettes;
	/// <summary>
	/// Falls back to the default palette both for empty names and for names without their own
	/// entry.
	/// </summary>
	public string GetDressColorSliderPalette (string pUICategoryName)
	{
		if (string.IsNullOrEmpty (pUICategoryName)) {
			return mDressColorSliderDefaultPalette;
		}
		if (!mDressColorSliderPalettes.ContainsKey (pUICategoryName)) {
			return mDressColorSliderDefaultPalette;
		}
		return mDressColorSliderPalettes [pUICategoryName];
	}
	
	/// <summary>
	/// Searches every main category and returns the first match. It returns string.Empty when no
	/// main category contains the sub-category.
	/// </summary>
	public string GetCategoryName (GameDressSubCategory pSubCategory)
	{
		foreach (KeyValuePair<GameDressMainCategory,Dictionary<GameDressSubCategory, string>> categoryPairs in mDressCategoryStepInfos) {
			if (categoryPairs.Value.ContainsKey (pSubCategory)) {
				return categoryPairs.Value [pSubCategory];
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Registers every UI category with the shared dress asset manager, then the model packs, the
	/// light-effect settings and the dress pose animation player. It reads
	/// mCharacterDressPoseAnimPlayerData, so InitMainCharacerInfos must have run first.
	/// </summary>
	void InitDressConfigurationInfos ()
	{
		// The manager is a shared instance outside this class. Running this method again registers
		// the same categories a second time with it.
		TallenorDressAssetManager dressManager = TallenorDressAssetManager.SharedManager;
		
		//Configure Client Data
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Body],
			new TallenorUIFrameSpriteButtonData (string.Empty, string.Empty, string.Empty), 
			new string[] { "body" }));
		// The Base categories (body, ear, tail) get empty button sprites, unlike the Dressup
		// categories below.
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Ear],
			new TallenorUIFrameSpriteButtonData (string.Empty, string.Empty, string.Empty),
			new string[] { "ear" }));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Base] [GameDressSubCategory.Tail],
			new TallenorUIFrameSpriteButtonData (string.Empty, string.Empty, string.Empty), 
			new string[] { "tail" }));

		// Each registration takes the UI name from mDressCategoryStepInfos, so renaming a category
		// there keeps these registrations in step with the lookup sets.
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Suit], 
			new TallenorUIFrameSpriteButtonData ("puppy_dressup_btn_clothes", "puppy_dressup_btn_bg_unselect", "puppy_dressup_btn_bg_select"), 
			new string[] { "suit"}));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Glass], 
			new TallenorUIFrameSpriteButtonData ("puppy_dressup_btn_glasses", "puppy_dressup_btn_bg_unselect", "puppy_dressup_btn_bg_select"), 
			new string[] { "glass" }));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Dress], 
			new TallenorUIFrameSpriteButtonData ("puppy_dressup_btn_suit", "puppy_dressup_btn_bg_unselect", "puppy_dressup_btn_bg_select"), 
			new string[] { "dress"}));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Choker], 
			new TallenorUIFrameSpriteButtonData ("puppy_dressup_btn_necklace","puppy_dressup_btn_bg_unselect", "puppy_dressup_btn_bg_select"), 
			new string[] { "choker"}));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Ornaments], 
			new TallenorUIFrameSpriteButtonData ("puppy_dressup_btn_decoration", "puppy_dressup_btn_bg_unselect", "puppy_dressup_btn_bg_select"), 
			new string[] { "ornaments"}));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Headgear], 
			new TallenorUIFrameSpriteButtonData ("puppy_dressup_btn_hat","puppy_dressup_btn_bg_unselect", "puppy_dressup_btn_bg_select"), 
			new string[] { "headgear"}));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Shoes], 
			new TallenorUIFrameSpriteButtonData ("puppy_dressup_btn_shoes", "puppy_dressup_btn_bg_unselect", "puppy_dressup_btn_bg_select"), 
			new string[] { "shoes"}));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Dressup] [GameDressSubCategory.Outfit], 
			new TallenorUIFrameSpriteButtonData ("puppy_dressup_btn_swimsuit","puppy_dressup_btn_bg_unselect", "puppy_dressup_btn_bg_select"), 
			new string[] { "outfits" }));

		// 特殊类型，无需保存至数据库
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData ("aaaaa", 
			new TallenorUIFrameSpriteButtonData ("party_dressup_ui_wings", "party_dressup_ui_tubiaoweixuanzhong", "party_dressup_ui_tubiaoxuanzhong"),
			new string[]{"towel"}));


		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.eyelash], 
			new TallenorUIFrameSpriteButtonData ("party_makeup_ui_eyelash", "party_makeup_ui_tubiaoweixuanzhong", "party_makeup_ui_tubiaoxuanzhong"), 
			new string[] { "eyelash" }));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.eyebrow], 
			new TallenorUIFrameSpriteButtonData ("party_makeup_ui_eyebrow", "party_makeup_ui_tubiaoweixuanzhong", "party_makeup_ui_tubiaoxuanzhong"), 
			new string[] {"eyebrow" }));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.lipstick], 
			new TallenorUIFrameSpriteButtonData ("party_makeup_ui_lipstick", "party_makeup_ui_tubiaoweixuanzhong", "party_makeup_ui_tubiaoxuanzhong"), 
			new string[] { "lipstick" }));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.lip_gloss], 
			new TallenorUIFrameSpriteButtonData ("party_makeup_ui_lip_gloss", "party_makeup_ui_tubiaoweixuanzhong", "party_makeup_ui_tubiaoxuanzhong"), 
			new string[] { "lip_gloss" }));

		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.cheek], 
			new TallenorUIFrameSpriteButtonData ("party_makeup_ui_cheek", "party_makeup_ui_tubiaoweixuanzhong", "party_makeup_ui_tubiaoxuanzhong"), 
			new string[] {"cheek" }));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.eyeshadow], 
			new TallenorUIFrameSpriteButtonData ("party_makeup_ui_eyeshadow", "party_makeup_ui_tubiaoweixuanzhong", "party_makeup_ui_tubiaoxuanzhong"), 
			new string[] { "eyeshadow"}));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.eyeliner], 
			new TallenorUIFrameSpriteButtonData ("party_makeup_ui_eyeliner", "party_makeup_ui_tubiaoweixuanzhong", "party_makeup_ui_tubiaoxuanzhong"), 
			new string[] { "eyeliner" }));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.eyecolor], 
			new TallenorUIFrameSpriteButtonData ("party_makeup_ui_eyecolor", "party_makeup_ui_tubiaoweixuanzhong", "party_makeup_ui_tubiaoxuanzhong"), 
			new string[] { "eyecolor" }));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Makeup] [GameDressSubCategory.painting], 
			new TallenorUIFrameSpriteButtonData ("party_makeup_ui_painting", "party_makeup_ui_tubiaoweixuanzhong", "party_makeup_ui_tubiaoxuanzhong"), 
			new string[] { "painting"}));

		
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Spa] [GameDressSubCategory.cleanser], 
			new TallenorUIFrameSpriteButtonData ("party_spa_ui_cleanser", "party_spa_ui_zhantai", "party_spa_ui_zhantaixua_xz"), 
			new string[] {"cleanser"}));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Spa] [GameDressSubCategory.corneum], 
			new TallenorUIFrameSpriteButtonData ("party_spa_ui_corneum", "party_spa_ui_zhantai", "party_spa_ui_zhantaixua_xz"), 
			new string[] {"corneum"}));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Spa] [GameDressSubCategory.pimple],
			new TallenorUIFrameSpriteButtonData ("party_spa_ui_pimlpe", "party_spa_ui_zhantai", "party_spa_ui_zhantaixua_xz"), 
			new string[] {"pimple"}));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Spa] [GameDressSubCategory.mask],
			new TallenorUIFrameSpriteButtonData ("party_spa_ui_mask", "party_spa_ui_zhantai", "party_spa_ui_zhantaixua_xz"), 
			new string[] {"mask"}));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Spa] [GameDressSubCategory.steam],
			new TallenorUIFrameSpriteButtonData ("party_spa_ui_steam", "party_spa_ui_zhantai", "party_spa_ui_zhantaixua_xz"),
			new string[] {"steam"}));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Spa] [GameDressSubCategory.pouch],
			new TallenorUIFrameSpriteButtonData ("party_spa_ui_pouch", "party_spa_ui_zhantai", "party_spa_ui_zhantaixua_xz"),
			new string[] {"pouch"}));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Spa] [GameDressSubCategory.concealer], 
			new TallenorUIFrameSpriteButtonData ("party_spa_ui_concealer", "party_spa_ui_zhantai", "party_spa_ui_zhantaixua_xz"), 
			new string[] {"concealer"}));
		dressManager.AddUICategoryData (new TallenorUIDressStyleCategoryData (
			mDressCategoryStepInfos [GameDressMainCategory.Spa] [GameDressSubCategory.perfume],
			new TallenorUIFrameSpriteButtonData ("party_spa_ui_perfume", "party_spa_ui_zhantai", "party_spa_ui_zhantaixua_xz"), 
			new string[] {"perfume"}));
		
		//Configure GamePlay Data
		dressManager.InitConfigurationDatas (new Dictionary<string, TallenorDressModelPackConfigurationData> () {
			{"model_choker_002", new TallenorDressModelPackConfigurationData (loadCommonResource : true)},
			{"model_dress_002", new TallenorDressModelPackConfigurationData (loadCommonResource : true)},
			{"model_glass_002", new TallenorDressModelPackConfigurationData (loadCommonResource : true)},
			{"model_headgear_002", new TallenorDressModelPackConfigurationData (loadCommonResource : true)},
			{"model_ornaments_002", new TallenorDressModelPackConfigurationData (loadCommonResource : true)},
			{"model_shoes_002", new TallenorDressModelPackConfigurationData (loadCommonResource : true)},
			{"model_suit_002", new TallenorDressModelPackConfigurationData (loadCommonResource : true)},
			{"model_outfits_002", new TallenorDressModelPackConfigurationData (loadCommonResource : true)},
		});
		
		// The dictionary covers the eight Dressup names, each set to false, and is passed together
		// with a second set of names.
		dressManager.InitLightEffectCategoryConfigurationDatas (new Dictionary<string, bool> () {
			{"headgear", false},
			{"suit", false},
			{"ornaments", false},
			{"glass", false},
			{"choker", false},
			{"shoes", false},
			{"dress", false},
			{"outfits", false}
		}, new HashSet<string> () {"dress", "tops", "skirt", "pants", "shoes"});
		
		dressManager.InitRoleAnimationConfigurationDatas (mCharacterDressPoseAnimPlayerData);
	}
	
	
	/// <summary>
	/// Scenes Background Music Config
	/// </summary>
	Dictionary<GameBgMusicType, GameBgMusicContentInfo[]> mBgMusicResNamess;
	/// <summary>
	/// Keyed by scene. A scene without an entry, such as Home, makes BgMusicResourceBySceneID
	/// return null.
	/// </summary>
	Dictionary<GameSceneId, GameBgMusicContentInfo[]> mSceneBgMusicResNamess;
	/// <summary>
	/// Returns null when the type is unknown or its array is null or empty. A single entry is
	/// returned directly. Otherwise a uniformly random entry is chosen: Random.Range with int
	/// bounds excludes the upper bound, so a three-entry array yields index 0, 1 or 2.
	/// </summary>
	public GameBgMusicContentInfo BgMusicResourceName (GameBgMusicType pMusicType)
	{
		if (!mBgMusicResNamess.ContainsKey (pMusicType)) {
			return null;
		}
		
		GameBgMusicContentInfo[] configInfos = mBgMusicResNamess [pMusicType];
		if (configInfos == null || configInfos.Length <= 0) {
			return null;
		}
		if (configInfos.Length == 1) {
			return configInfos [0];
		}
		return configInfos [UnityEngine.Random.Range (0, configInfos.Length)];
	}

	/// <summary>
	/// Follows the same null, single-entry and random rules as BgMusicResourceName, but is keyed by
	/// scene.
	/// </summary>
	public GameBgMusicContentInfo BgMusicResourceBySceneID(GameSceneId pSceneID)
	{
		if (!mSceneBgMusicResNamess.ContainsKey (pSceneID)) {
			return null;
		}
		
		GameBgMusicContentInfo[] configInfos = mSceneBgMusicResNamess [pSceneID];
		if (configInfos == null || configInfos.Length <= 0) {
			return null;
		}
		if (configInfos.Length == 1) {
			return configInfos [0];
		}
		return configInfos [UnityEngine.Random.Range (0, configInfos.Length)];
	}
	
	/// <summary>
	/// Every configured array has exactly one entry, so the random branch of the two lookups is not
	/// reached with this data.
	/// </summary>
	void InitBgMusicInfos ()
	{
		mBgMusicResNamess = new Dictionary<GameBgMusicType, GameBgMusicContentInfo[]> ();
		mBgMusicResNamess.Add (GameBgMusicType.Bedroom_Radio,
			new GameBgMusicContentInfo[] {
				new GameBgMusicContentInfo ("BG_002", 1f),
			});
		
		
		mSceneBgMusicResNamess = new Dictionary<GameSceneId, GameBgMusicContentInfo[]>();
		mSceneBgMusicResNamess.Add(GameSceneId.Main, 
			new GameBgMusicContentInfo[]{
				new GameBgMusicContentInfo("BG_005", 1f),
			});
		mSceneBgMusicResNamess.Add(GameSceneId.Map, 
			new GameBgMusicContentInfo[]{
				new GameBgMusicContentInfo("BG_005", 1f),
			});
		mSceneBgMusicResNamess.Add(GameSceneId.Photo, 
			new GameBgMusicContentInfo[]{
				new GameBgMusicContentInfo("BG_004", 1f),
			});
		
		mSceneBgMusicResNamess.Add(GameSceneId.Clinic, 
			new GameBgMusicContentInfo[]{
				new GameBgMusicContentInfo("BG_006", 1f),
			});
		mSceneBgMusicResNamess.Add(GameSceneId.Bathroom, 
			new GameBgMusicContentInfo[]{
				new GameBgMusicContentInfo("BG_004", 1f),
			});
		
		mSceneBgMusicResNamess.Add(GameSceneId.Feed, 
			new GameBgMusicContentInfo[]{
				new GameBgMusicContentInfo("BG_004", 1f),
			});
		mSceneBgMusicResNamess.Add(GameSceneId.Race, 
			new GameBgMusicContentInfo[]{
				new GameBgMusicContentInfo("BG_005", 1f),
			});
		
		mSceneBgMusicResNamess.Add(GameSceneId.Dress, 
			new GameBgMusicContentInfo[]{
				new GameBgMusicContentInfo("BG_004", 1f),
			});
		
		mSceneBgMusicResNamess.Add(GameSceneId.Bedroom, 
			new GameBgMusicContentInfo[]{
				new GameBgMusicContentInfo("BG_002", 1f),
			});
		mSceneBgMusicResNamess.Add(GameSceneId.Park, 
			new GameBgMusicContentInfo[]{
				new GameBgMusicContentInfo("BG_005", 1f),
			});
		
		
		mSceneBgMusicResNamess.Add(GameSceneId.PaintGame, 
			new GameBgMusicContentInfo[]{
				new GameBgMusicContentInfo("BG_005", 1f),
			});
		mSceneBgMusicResNamess.Add(GameSceneId.Store, 
			new GameBgMusicContentInfo[]{
				new GameBgMusicContentInfo("BG_005", 1f),
			});
	}
	
	
	/// <summary>
	/// Main Game Scene Character Config
	/// </summary>
	public string RedCarpetCarRootBoneName {
		get {
			return "limo_002";
		}
	}

	public string RedCarpetInitCameraFollowPath {
		get {
			return "camera_motion_1_CarEnter";
		}
	}

	public string RedCarpetInitCameraFocusPath {
		get {
			return "camera_focus_1_CarEnter";
		}
	}
	
	/// <summary>
	/// Each clip type maps to a list of flow arrays. The accessor below returns the stored list
	/// itself.
	/// </summary>
	Dictionary<GameRedCarpetFlowClipType, List<TallenorSceneRoleAnimFlowClipInfo[]>> mSceneAnimFlowInfos;
	/// <summary>
	/// Returns null for an unconfigured clip type; callers must check before iterating.
	/// </summary>
	public List<TallenorSceneRoleAnimFlowClipInfo[]> AvailabelRoleAnimFlowClipInfos (GameRedCarpetFlowClipType pClipType)
	{
		if (mSceneAnimFlowInfos.ContainsKey (pClipType)) {
			return mSceneAnimFlowInfos [pClipType];
		}
		return null;
	}
	
	List<string> mCharacterNpcNames;
	void InitAwardSceneNpcNameInfo ()
	{
		mCharacterNpcNames = new List<string> ();		
		mCharacterNpcNames.Add("Amy");
		mCharacterNpcNames.Add("Angelina");
		mCharacterNpcNames.Add("Anne");
		mCharacterNpcNames.Add("Ava");
		mCharacterNpcNames.Add("Emma");
		mCharacterNpcNames.Add("Isabella");
		mCharacterNpcNames.Add("Jennifer");
		mCharacterNpcNames.Add("Judi");
		mCharacterNpcNames.Add("Julia");
		mCharacterNpcNames.Add("Mania");
		mCharacterNpcNames.Add("Mary");
		mCharacterNpcNames.Add("Sally");
		mCharacterNpcNames.Add("Sandra");
		mCharacterNpcNames.Add("Sara");
		mCharacterNpcNames.Add("Sophie");
	}
	
	public List<string> CharacterNpcNames {
		get {
			return mCharacterNpcNames;
		}
	}
	
	/// <summary>
	/// Each clip type gets a list holding one flow array, which holds one flow clip. A flow clip
	/// pairs animation clip infos, each carrying animation names and a camera focus path with its
	/// easing, with camera follow infos and two integer settings.
	/// </summary>
	void InitSceneAnimFlowInfos ()
	{
		mSceneAnimFlowInfos = new Dictionary<GameRedCarpetFlowClipType, List<TallenorSceneRoleAnimFlowClipInfo[]>> ();
		
		List<TallenorSceneRoleAnimFlowClipInfo[]> clipInfos;
		
		////

		clipInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]> ();
		// The first entry reuses the red-carpet camera path properties, so renaming those paths
		// changes this flow too.
		clipInfos.Add (new TallenorSceneRoleAnimFlowClipInfo[] {
			new TallenorSceneRoleAnimFlowClipInfo (new TallenorSceneRoleAnimClipInfo[] {
				new TallenorSceneRoleAnimClipInfo (new string[] { string.Empty, "map_Limo_CarEnter" }, 
			                               new TallenorSceneRoleAnimFlowFollowInfoByPath (RedCarpetInitCameraFocusPath, iTween.EaseType.easeOutQuint)),
			}, 
			new TallenorSceneRoleAnimFlowFollowInfoBase[] {
				new TallenorSceneRoleAnimFlowFollowInfoByPath (RedCarpetInitCameraFollowPath, iTween.EaseType.easeOutQuint)
			}, 1, 1)
		});
		mSceneAnimFlowInfos.Add (GameRedCarpetFlowClipType.RedCarpet_CarEnter, clipInfos);
		////
		
		clipInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]> ();
		clipInfos.Add (new TallenorSceneRoleAnimFlowClipInfo[] {
			new TallenorSceneRoleAnimFlowClipInfo (new TallenorSceneRoleAnimClipInfo[] {
				new TallenorSceneRoleAnimClipInfo (new string[] { string.Empty, "map_Limo_OpenDoor" }, 
				                               new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_focus_1_OpenCarDoor", iTween.EaseType.linear)),
			}, 
			new TallenorSceneRoleAnimFlowFollowInfoBase[] {
				new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_motion_1_OpenCarDoor", iTween.EaseType.linear)
			}, 1, 1)
		});
		mSceneAnimFlowInfos.Add (GameRedCarpetFlowClipType.RedCarpet_OpenDoor, clipInfos);
		////
		
		clipInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]> ();
		clipInfos.Add (new TallenorSceneRoleAnimFlowClipInfo[] {
			new TallenorSceneRoleAnimFlowClipInfo (new TallenorSceneRoleAnimClipInfo[] {
				new TallenorSceneRoleAnimClipInfo (new string[] { "carpetShow_001", string.Empty }, 
				                               new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_focus_1_CharacterGotoffCar", iTween.EaseType.easeOutQuad)),
			}, 
			new TallenorSceneRoleAnimFlowFollowInfoBase[] {
				new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_motion_1_CharacterGotoffCar", iTween.EaseType.easeOutQuad)
			}, 1, 1)
		});
		mSceneAnimFlowInfos.Add (GameRedCarpetFlowClipType.RedCarpet_GotoffCar, clipInfos);
		////
		
		clipInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]> ();
		clipInfos.Add (new TallenorSceneRoleAnimFlowClipInfo[] {
			new TallenorSceneRoleAnimFlowClipInfo (new TallenorSceneRoleAnimClipInfo[] {
				new TallenorSceneRoleAnimClipInfo (new string[] { "carpetPOSS_006", "map_Limo_CloseDoor" }, 
				                               new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_focus_1_ClosedCarDoor", iTween.EaseType.linear)),
			}, 
			new TallenorSceneRoleAnimFlowFollowInfoBase[] {
				new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_motion_1_ClosedCarDoor", iTween.EaseType.linear)
			}, 1, 1)
		});
		mSceneAnimFlowInfos.Add (GameRedCarpetFlowClipType.RedCarpet_CloseDoor, clipInfos);
		////
		
		clipInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]> ();
		// The show-pose flow lists five animation clips that share one camera focus path, and it
		// is the only flow built with the integer settings 3 and 5.
		clipInfos.Add (new TallenorSceneRoleAnimFlowClipInfo[] {
			new TallenorSceneRoleAnimFlowClipInfo (new TallenorSceneRoleAnimClipInfo[] {
				new TallenorSceneRoleAnimClipInfo (new string[] { "carpetPOSS_001", string.Empty }, 
				                               new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_focus_1_ShowPose", iTween.EaseType.linear)),
				new TallenorSceneRoleAnimClipInfo (new string[] { "carpetPOSS_002", string.Empty }, 
				                               new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_focus_1_ShowPose", iTween.EaseType.linear)),
				new TallenorSceneRoleAnimClipInfo (new string[] { "carpetPOSS_003", string.Empty }, 
				                               new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_focus_1_ShowPose", iTween.EaseType.linear)),
				new TallenorSceneRoleAnimClipInfo (new string[] { "carpetPOSS_004", string.Empty }, 
				                               new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_focus_1_ShowPose", iTween.EaseType.linear)),
				new TallenorSceneRoleAnimClipInfo (new string[] { "carpetPOSS_005", string.Empty }, 
				                               new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_focus_1_ShowPose", iTween.EaseType.linear)),
			}, 
			new TallenorSceneRoleAnimFlowFollowInfoBase[] {
				new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_motion_1_ShowPose", iTween.EaseType.linear)
			}, 3, 5)
		});
		mSceneAnimFlowInfos.Add (GameRedCarpetFlowClipType.RedCarpet_ShowPose, clipInfos);
		////
		
		
		
		clipInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]> ();
		// The sign-in flows pass single-element name arrays where the car flows pass two names.
		clipInfos.Add (new TallenorSceneRoleAnimFlowClipInfo[] {
			new TallenorSceneRoleAnimFlowClipInfo (new TallenorSceneRoleAnimClipInfo[] {
				new TallenorSceneRoleAnimClipInfo (new string[] { "Signature_001" }, 
				                               new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_focus_1_WallSignIn", iTween.EaseType.linear)),
			}, 
			new TallenorSceneRoleAnimFlowFollowInfoBase[] {
				new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_motion_1_WallSignIn", iTween.EaseType.linear),
			}, 1, 1)
		});
		mSceneAnimFlowInfos.Add (GameRedCarpetFlowClipType.WallSignIn, clipInfos);
		
		////
		
		clipInfos = new List<TallenorSceneRoleAnimFlowClipInfo[]> ();
		clipInfos.Add (new TallenorSceneRoleAnimFlowClipInfo[] {
			new TallenorSceneRoleAnimFlowClipInfo (new TallenorSceneRoleAnimClipInfo[] {
				new TallenorSceneRoleAnimClipInfo (new string[] { "Signature_002" }, 
				                               new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_focus_1_WallSigning", iTween.EaseType.linear)),
			}, 
			new TallenorSceneRoleAnimFlowFollowInfoBase[] {
				new TallenorSceneRoleAnimFlowFollowInfoByPath ("camera_motion_1_WallSigning", iTween.EaseType.easeInQuart)
			}, 1, 1)
		});
		mSceneAnimFlowInfos.Add (GameRedCarpetFlowClipType.WallSigning, clipInfos);
		////
	}

	#endregion

    #region  invitation 邀请次数相关
    /// <summary>
    /// Base name for the invitation counter. The entry itself is stored under its hash, with a
    /// hashed companion key.
    /// </summary>
    string mInvitationRemainngTimesKey = "invitation_remaining_times";
	/// <summary>
	/// 0 until loaded. The value stays unchanged when the stored verification fails.
	/// </summary>
	int mInvitationRemainingTimes = 0;
	/// <summary>
	/// Writes the count and its verification entry in the same scheme as the consumables. It does
	/// not flush.
	/// </summary>
	void InvitationSaveRemainingTimes ()
	{
		string keyForWrtie = mInvitationRemainngTimesKey.GetHashCode ().ToString ();
		PlayerPrefs.SetInt (keyForWrtie, mInvitationRemainingTimes);
		
		string verificationKey = (mInvitationRemainngTimesKey + VerificationSuffix).GetHashCode ().ToString ();
		int verificationValue = (EncryptionPrefix + mInvitationRemainingTimes.ToString ()).GetHashCode ();
		PlayerPrefs.SetInt (verificationKey, verificationValue);
	}
	
	/// <summary>
	/// A missing entry is created at once with 0 and a matching verification entry, unlike
	/// LoadCategoryCount, which writes nothing. A failed verification keeps the current in-memory
	/// value, which is 0 at startup.
	/// </summary>
	void InvitationLoadRemainingTimes ()
	{			
		string keyFinal = mInvitationRemainngTimesKey.GetHashCode ().ToString ();
		
		if (!PlayerPrefs.HasKey (keyFinal)) {
			mInvitationRemainingTimes = 0;
			InvitationSaveRemainingTimes ();
			return;
		}

		int countValue = PlayerPrefs.GetInt (keyFinal);
		string verificationKeyFinal = (mInvitationRemainngTimesKey + VerificationSuffix).GetHashCode ().ToString ();
		int verificationValue = (EncryptionPrefix + countValue.ToString ()).GetHashCode ();
		if (verificationValue == PlayerPrefs.GetInt (verificationKeyFinal)) {
			mInvitationRemainingTimes = countValue;
		}
	}
	
	
	/// <summary>
	/// Released exactly when the count equals int.MaxValue, the same sentinel the consumables use.
	/// </summary>
	public bool InvitationTimesLimitationIsReleased {
		get {
			return mInvitationRemainingTimes == int.MaxValue;
		}
	}
	
	/// <summary>
	/// Skips the write when the count is already released. Otherwise it stores int.MaxValue with a
	/// matching verification entry.
	/// </summary>
	public void InvitationReleaseRemainingTimesLimitation ()
	{
		if (InvitationTimesLimitationIsReleased) {
			return;
		}
		
		mInvitationRemainingTimes = int.MaxValue;
		InvitationSaveRemainingTimes ();
	}
	
	
	/// <summary>
	/// Any positive count, or the released sentinel, allows a park visit through IsSceneAllowEnter.
	/// </summary>
	public bool InvitationHasRemainingTimes {
		get {
			return InvitationTimesLimitationIsReleased || mInvitationRemainingTimes > 0;
		}
	}

	public int InvitationRemainingTimes {
		get { return mInvitationRemainingTimes;}
	}

	/// <summary>
	/// Ignored once released. Otherwise the count changes without any clamping, so it can drop
	/// below zero; InvitationHasRemainingTimes reports false for any value of 0 or less.
	/// </summary>
	public void InvitationAddRemainingTimes (int pTimes)
	{
		if (InvitationTimesLimitationIsReleased) {
			return ;
		}
		
		mInvitationRemainingTimes += pTimes;
		InvitationSaveRemainingTimes ();
	}

	// 每日一次 race ticket 相关
	// 存储免费执照日期
	public void DailyRaceTicketSaveDate()
	{
		// Shares the daily-present key, so recording a race ticket day also counts as today's
		// present for DailyPresentIntervalDays. Unlike DailyPresentSaveDate, it writes even when
		// today is already stored.
		string keyFinal = mDailyPresentLastDayKey.GetHashCode ().ToString ();
		string ex = PlayerPrefs.GetString(keyFinal);
		// The text follows the current culture's short date pattern. DailyPresentIntervalDays
		// parses it back with DateTime.TryParse under the current culture.
		string dayString = System.DateTime.Today.ToShortDateString ();
		
		PlayerPrefs.SetString (keyFinal, dayString);
		
		string verificationKey = (mDailyPresentLastDayKey + VerificationSuffix).GetHashCode ().ToString ();
		// Date verification is stored as the string form of the hash, whereas the counters store
		// an int. The matching read uses GetString.
		string verificationValue = (EncryptionPrefix + dayString).GetHashCode ().ToString ();
		PlayerPrefs.SetString (verificationKey, verificationValue);
	}

	// 每日奖励相关
	// 二次进来同一天同一天的都不再给礼物和执照了
	public void DailyPresentSaveDate ()
	{
		string keyFinal = mDailyPresentLastDayKey.GetHashCode ().ToString ();
		string ex = PlayerPrefs.GetString(keyFinal);
		string dayString = System.DateTime.Today.ToShortDateString ();
		if (ex == dayString) {
			return;
		}
		
		PlayerPrefs.SetString (keyFinal, dayString);
		
		string verificationKey = (mDailyPresentLastDayKey + VerificationSuffix).GetHashCode ().ToString ();
		string verificationValue = (EncryptionPrefix + dayString).GetHashCode ().ToString ();
		PlayerPrefs.SetString (verificationKey, verificationValue);
	}
	
	/// <summary>
	/// Whole days since the stored date. No record returns 1, so a fresh install counts as a new
	/// day. An unparseable date or failed verification returns 0. A date saved yesterday gives 1,
	/// three days ago gives 3, and today gives 0; a clock moved backwards gives a negative value.
	/// </summary>
	public int DailyPresentIntervalDays {
		get { 
			string keyFinal = mDailyPresentLastDayKey.GetHashCode ().ToString ();
			string ex = PlayerPrefs.GetString (keyFinal);
			if (string.IsNullOrEmpty (ex)) {
				return 1;
			}
			DateTime dt;
			if (!DateTime.TryParse (ex, out dt)) {
				return 0;
			}
			
			string verificationKey = (mDailyPresentLastDayKey + VerificationSuffix).GetHashCode ().ToString ();
			String verificationValue = (EncryptionPrefix + ex).GetHashCode ().ToString ();
			if (verificationValue != PlayerPrefs.GetString (verificationKey)) {
				return 0;
			}
			
			// TimeSpan.Days truncates toward zero. Both values are midnights from DateTime.Today
			// or a short date string, so in practice the difference is an exact number of days.
			TimeSpan ts = DateTime.Today - dt;
			return ts.Days;
		}
	}

	/// <summary>
	/// A field initializer, so it is already set before any method that reads it runs.
	/// </summary>
	string mDailyPresentLastDayKey = "daily_present_last_date";
	#endregion

	#region  gift 场景是否开启的限制
	/// <summary>
	/// Prefix combined with the scene id before hashing, giving one entry per scene.
	/// </summary>
	string mSceneAllowEnterKey = "scene_allow_enter_id";
	/// <summary>
	/// Scenes listed here start locked (false); a scene not listed is always enterable.
	/// InitStoreProductInfos fills it with Photo, Clinic, Park and Bathroom.
	/// </summary>
	Dictionary<GameSceneId, bool> mSceneAllowEnterLimitation;

	public Dictionary<GameSceneId, string> mSceneName;
	public Dictionary<GamePuppyId, string> mPuppyName;


	/// <summary>
	/// Park also opens while invitations remain, even when its purchase lock is still in place.
	/// </summary>
	public bool IsSceneAllowEnter (GameSceneId pSceneId)
	{
		return (pSceneId == GameSceneId.Park && InvitationHasRemainingTimes) || IsSceneReleasedAllowEnter (pSceneId);
	}
	
	/// <summary>
	/// Reports true for any scene absent from the table, so new scenes are open unless they are
	/// added to the table.
	/// </summary>
	public bool IsSceneReleasedAllowEnter (GameSceneId pSceneId)
	{
		return !mSceneAllowEnterLimitation.ContainsKey (pSceneId) || mSceneAllowEnterLimitation [pSceneId];
	}
	
	/// <summary>
	/// The indexer adds scenes that were not in the table. Any Park entry also releases the
	/// invitation limit permanently, whatever pAllowEnter is. Each scene is written to PlayerPrefs,
	/// but nothing is flushed.
	/// </summary>
	public void ReleaseSceneAllowEnter (GameSceneId[] pSceneIds, bool pAllowEnter)
	{
		foreach (GameSceneId pSceneId in pSceneIds) {
			mSceneAllowEnterLimitation [pSceneId] = pAllowEnter;
			
			if (pSceneId == GameSceneId.Park) {
				InvitationReleaseRemainingTimesLimitation ();
			}
			
			SaveSceneLimitation (pSceneId, pAllowEnter);
		}
	}
	
	/// <summary>
	/// Iterates a copy of the keys, because assigning through the indexer while enumerating the
	/// dictionary's Keys would throw InvalidOperationException. Only scenes already in the table
	/// are checked, and only a verified non-zero value changes a lock, always to true.
	/// </summary>
	void LoadSceneLimitation ()
	{
		List<GameSceneId> savedGameSceneId = new List<GameSceneId> ();
		savedGameSceneId.AddRange (mSceneAllowEnterLimitation.Keys);
		foreach (GameSceneId sceneId in savedGameSceneId) {
			string key = MakeSceneAllowEnterKey (sceneId);
			if (PlayerPrefs.HasKey (key)) {
				int allow = PlayerPrefs.GetInt (key);
				if (allow != 0) {
					String verificationKey = (key + VerificationSuffix).GetHashCode ().ToString ();
					int verificationValue = (EncryptionPrefix + allow.ToString ()).GetHashCode ();
					if (verificationValue == PlayerPrefs.GetInt (verificationKey)) {
						mSceneAllowEnterLimitation [sceneId] = true;
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Stores 1 or 0, with a companion derived from the same hashed key plus the suffix.
	/// </summary>
	void SaveSceneLimitation (GameSceneId pSceneId, bool pAllowEnter)
	{
		string keyForWrtie = MakeSceneAllowEnterKey (pSceneId);
		int allowValue = pAllowEnter ? 1 : 0;
		PlayerPrefs.SetInt (keyForWrtie, allowValue);
		
		String verificationKey = (keyForWrtie + VerificationSuffix).GetHashCode ().ToString ();
		int verificationValue = (EncryptionPrefix + allowValue.ToString ()).GetHashCode ();
		PlayerPrefs.SetInt (verificationKey, verificationValue);
	}
	
	/// <summary>
	/// Formats, for example, "scene_allow_enter_id_Park" and returns its hash as text. The enum
	/// name is part of the key, so renaming a scene enum member orphans its saved entry.
	/// </summary>
	string MakeSceneAllowEnterKey (GameSceneId pSceneId)
	{
		string result = string.Format ("{0}_{1}", mSceneAllowEnterKey, pSceneId);
		return result.GetHashCode ().ToString ();
	}
	
	#endregion
	
	#region remove ad 功能
	/// <summary>
	/// False until LoadRemoveAdsState restores it or RemoveAds sets it.
	/// </summary>
	bool mAdsIsRemoved = false;
	public bool AdsIsRemoved {
		get {
			return mAdsIsRemoved;
		}
	}
	
	string mRemoveAdsStateKey = "remove_ads";
	/// <summary>
	/// One-way: nothing in this class sets the flag back to false. Repeat calls return early
	/// without writing.
	/// </summary>
	public void RemoveAds ()
	{
		if (mAdsIsRemoved) {
			return ;
		}
		mAdsIsRemoved = true;
		
		SaveRemoveAdsState (true);
	}
	
	void SaveRemoveAdsState (bool pRemoveAds)
	{
		string keyForWrtie = mRemoveAdsStateKey.GetHashCode().ToString();
		int value = pRemoveAds ? 1 : 0;
		PlayerPrefs.SetInt (keyForWrtie, value);
		
		String verificationKey = (mRemoveAdsStateKey + VerificationSuffix).GetHashCode().ToString();
		int verificationValue = (EncryptionPrefix + value.ToString ()).GetHashCode ();
		PlayerPrefs.SetInt (verificationKey, verificationValue);
	}
	
	/// <summary>
	/// Resets to false first, so a missing entry or a failed verification leaves ads enabled. Only
	/// a verified value of exactly 1 removes them.
	/// </summary>
	void LoadRemoveAdsState ()
	{
		mAdsIsRemoved = false;
		
		string keyFinal = mRemoveAdsStateKey.GetHashCode().ToString();
		if (!PlayerPrefs.HasKey (keyFinal)) {
			return ;
		}
		
		int value = PlayerPrefs.GetInt (keyFinal);
		string verificationKey = (mRemoveAdsStateKey + VerificationSuffix).GetHashCode().ToString();
		int verificationValue = (EncryptionPrefix + value.ToString ()).GetHashCode ();
		if (verificationValue == PlayerPrefs.GetInt (verificationKey)) {
			mAdsIsRemoved = value == 1;
		}
	}
	
	#endregion
	
	#region 解锁所有puppy狗Puppy功能
	string mLockPuppyStateKey = "lock_puppy";
	
	/// <summary>
	/// True means unlocked. InitStoreProductInfos unlocks only the first puppy, and
	/// LoadPuppyLimitation overlays saved flags onto that.
	/// </summary>
	Dictionary<GamePuppyId, bool> mPuppyLimitation;
	/// <summary>
	/// The list that UnlockAllPuppy and LoadPuppyLimitation walk. The order matches the six puppy
	/// ids.
	/// </summary>
	List<GamePuppyId> mPuppyCategory;
	
	/// <summary>
	/// True only when every entry in mPuppyLimitation is unlocked; it stops at the first locked
	/// one.
	/// </summary>
	public bool isPuppyObtained ()
	{
		bool isallunlock = true;
		foreach (KeyValuePair<GamePuppyId, bool> puppy in mPuppyLimitation) {
			if (!puppy.Value) {
				isallunlock = false;
				break;
			}
		}
		return isallunlock;
	}
	
	/// <summary>
	/// An id absent from the table counts as not obtained.
	/// </summary>
	public bool isPuppyObtained (GamePuppyId ID)
	{
		return mPuppyLimitation.ContainsKey (ID) && mPuppyLimitation [ID];
	}
	
	/// <summary>
	/// The indexer adds an unknown id instead of throwing. The saved entry is written at once, but
	/// nothing is flushed.
	/// </summary>
	public void UnlockPuppy (GamePuppyId ID)
	{
		mPuppyLimitation [ID] = true;
		SavePuppyLimitation (ID, true);
	}
	
	public void UnlockAllPuppy ()
	{	
		foreach (GamePuppyId puppyID in mPuppyCategory) {
			UnlockPuppy (puppyID);
		}
	}
	
	void SavePuppyLimitation (GamePuppyId pPuppyID, bool pLock)
	{
		string keyForWrtie = pPuppyID.ToString ().GetHashCode ().ToString ();
		int value = pLock ? 1 : 0;
		PlayerPrefs.SetInt (keyForWrtie, value);
		
		String verificationKey = (keyForWrtie + VerificationSuffix).GetHashCode ().ToString ();
		int verificationValue = (EncryptionPrefix + keyForWrtie).GetHashCode ();
		PlayerPrefs.SetInt (verificationKey, verificationValue);
	}
	
	/// <summary>
	/// A puppy without a saved entry, or whose verification fails, keeps its default from
	/// InitStoreProductInfos. A verified entry sets the flag to whether the stored value is 1.
	/// </summary>
	void LoadPuppyLimitation ()
	{
		
		foreach (GamePuppyId pPuppyID in mPuppyCategory) {
			string keyFinal = pPuppyID.ToString ().GetHashCode ().ToString ();
			if (PlayerPrefs.HasKey (keyFinal)) {
				int value = PlayerPrefs.GetInt (keyFinal);
				String verificationKey = (keyFinal + VerificationSuffix).GetHashCode ().ToString ();
				int verificationValue = (EncryptionPrefix + keyFinal).GetHashCode ();
				if (verificationValue == PlayerPrefs.GetInt (verificationKey)) {
					mPuppyLimitation [pPuppyID] = value == 1;
				}
			}
		}
	}
	#endregion
	#region StoreProduct功能
	/// <summary>
	/// Products shown in the store, in display order. The store's buy, lookup and "all obtained"
	/// checks search this list by bundle id.
	/// </summary>
	List<TallenorStoreProductItemData> mStoreProductDatas;
	/// <summary>
	/// Restored by LoadRecord alongside the listed products. Store lookups never search it.
	/// </summary>
	Dictionary<GameStoreProductId, TallenorStoreProductItemData> mHiddenProductDatas;

	/// <summary>
	/// Defines the paid content and the locks that the content removes: four locked scenes, six
	/// puppies with only the first unlocked, and the product list. Existing collections are cleared
	/// before they are refilled.
	/// </summary>
	void InitStoreProductInfos ()
	{
		if (mSceneAllowEnterLimitation == null) {
			mSceneAllowEnterLimitation = new Dictionary<GameSceneId, bool> ();
		} else {
			mSceneAllowEnterLimitation.Clear ();
		}
		mSceneAllowEnterLimitation.Add (GameSceneId.Photo, false);
		mSceneAllowEnterLimitation.Add (GameSceneId.Clinic, false);
		mSceneAllowEnterLimitation.Add (GameSceneId.Park, false);
		mSceneAllowEnterLimitation.Add (GameSceneId.Bathroom, false);
		
		if (mPuppyLimitation == null) {
			mPuppyCategory = new List<GamePuppyId> ();
		} else {
			mPuppyCategory.Clear ();
		}
		mPuppyCategory.Add (GamePuppyId.PuppyId_Puppy1);
		mPuppyCategory.Add (GamePuppyId.PuppyId_Puppy2);
		mPuppyCategory.Add (GamePuppyId.PuppyId_Puppy3);
		mPuppyCategory.Add (GamePuppyId.PuppyId_Puppy4);
		mPuppyCategory.Add (GamePuppyId.PuppyId_Puppy5);
		mPuppyCategory.Add (GamePuppyId.PuppyId_Puppy6);
		
		if (mPuppyLimitation == null) {
			mPuppyLimitation = new Dictionary<GamePuppyId, bool> ();
		} else {
			mPuppyLimitation.Clear ();
		}
		mPuppyLimitation.Add (GamePuppyId.PuppyId_Puppy1, true);
		mPuppyLimitation.Add (GamePuppyId.PuppyId_Puppy2, false);
		mPuppyLimitation.Add (GamePuppyId.PuppyId_Puppy3, false);
		mPuppyLimitation.Add (GamePuppyId.PuppyId_Puppy4, false);
		mPuppyLimitation.Add (GamePuppyId.PuppyId_Puppy5, false);
		mPuppyLimitation.Add (GamePuppyId.PuppyId_Puppy6, false);
		
		
		//////////////////////////
		///Handle Noraml Player
		///////////////////////
		GamePluginManager gamePluginManager = GamePluginManager.ShareManager;
		
		if (mStoreProductDatas == null) {
			mStoreProductDatas = new List<TallenorStoreProductItemData> ();
		} else {
			mStoreProductDatas.Clear ();
		}
		if (mHiddenProductDatas == null) {
			mHiddenProductDatas = new Dictionary<GameStoreProductId, TallenorStoreProductItemData> ();
		} else {
			mHiddenProductDatas.Clear ();
		}
		
		// The same pack names that InitDressConfigurationInfos registers with the dress manager.
		string[] dressModelPackNames = new string[]{
			"model_choker_002", 
			"model_dress_002", 
			"model_glass_002", 
			"model_headgear_002", 
			"model_ornaments_002", 
			"model_shoes_002", 
			"model_suit_002",
			"model_outfits_002", 
		};

		TallenorStoreProductItemData itemData;
		// The full bundle grants the dress packs, the invitation release, the four scene unlocks,
		// ad removal, the food and bedroom release, the park toy release and the puppies.
		// IsAllContentsObtained checks this product alone.
		itemData = new TallenorStoreProductItemData (EncryptionPrefix, 
		                                         gamePluginManager.StoreProductBundleIdentifier (GameStoreProductId.Unlock_All), 
		                                         "txt_store_product_title_01", 
		                                         new TallenorUISpriteButtonData ("puppy_store_btn_goodsall", string.Empty), 
		                                         string.Empty, 
		                                         new TallenorStoreProductItemContentBaseData[] {
			new GameStoreProductItemContentDressModelPackData (dressModelPackNames),
			new GameStoreProductItemContentInvitationLimitationData (),
			new GameStoreProductItemContentSceneLimitationData (new GameSceneId[] {GameSceneId.Park, GameSceneId.Bathroom, GameSceneId.Photo, GameSceneId.Clinic}),
			new GameStoreProductItemContentRemoveAdsData (),
			new GameStoreProductItemConsumeCategoryData (),
			new GameStoreProductItemConsumeParkData (),
			new GameStoreProductItemPuppyData (),
		});
		itemData.Name = "Full_Version";
		mStoreProductDatas.Add (itemData);

		// Built with the game-specific item data type, which takes an extra text key in its last
		// argument.
		itemData = new GameStoreProductItemData (
			EncryptionPrefix, 
			gamePluginManager.StoreProductBundleIdentifier (GameStoreProductId.RemoveAds), 
			"txt_store_remove_ads", 
			new TallenorUISpriteButtonData ("puppy_store_btn_noads_bar", string.Empty), 
			string.Empty, 
			new TallenorStoreProductItemContentBaseData[] {
				new GameStoreProductItemContentRemoveAdsData (),
			},
			"txt_store_no_ads");

		itemData.Name = "Remove_Ads";
		mStoreProductDatas.Add (itemData);

		itemData = new TallenorStoreProductItemData (
			EncryptionPrefix, 
			gamePluginManager.StoreProductBundleIdentifier (GameStoreProductId.SceneLimitation_Clinic), 
			"txt_store_product_title_02", 
			new TallenorUISpriteButtonData ("puppy_store_btn_clinic", string.Empty), 
			string.Empty, 
			new TallenorStoreProductItemContentBaseData[] {
				new GameStoreProductItemContentSceneLimitationData (new GameSceneId[] {GameSceneId.Clinic}),
			}
			);
		itemData.Name = "Clinic";
		mStoreProductDatas.Add (itemData);
		
		itemData = new TallenorStoreProductItemData (
			EncryptionPrefix, 
			gamePluginManager.StoreProductBundleIdentifier (GameStoreProductId.SceneLimitation_Park), 
			"txt_store_product_title_03", 
			new TallenorUISpriteButtonData ("puppy_store_btn_park", string.Empty), 
			string.Empty, 
			new TallenorStoreProductItemContentBaseData[] {
			new GameStoreProductItemConsumeParkData (),
			new GameStoreProductItemContentSceneLimitationData (new GameSceneId[] {GameSceneId.Park}),
		}
			);
		mStoreProductDatas.Add (itemData);
		
		itemData = new TallenorStoreProductItemData (
			EncryptionPrefix, 
			gamePluginManager.StoreProductBundleIdentifier (GameStoreProductId.SceneLimitation_Bath), 
			"txt_store_product_title_04", 
			new TallenorUISpriteButtonData ("puppy_store_btn_wash", string.Empty), 
			string.Empty, 
			new TallenorStoreProductItemContentBaseData[] {
			new GameStoreProductItemContentSceneLimitationData (new GameSceneId[] {GameSceneId.Bathroom}),
		}
			);
		itemData.Name = "Bathroom";
		mStoreProductDatas.Add (itemData);

		itemData = new TallenorStoreProductItemData (
			EncryptionPrefix, 
			gamePluginManager.StoreProductBundleIdentifier (GameStoreProductId.SceneLimitation_Photo), 
			"txt_store_product_title_05", 
			new TallenorUISpriteButtonData ("puppy_store_btn_photobooth", string.Empty), 
			string.Empty, 
			new TallenorStoreProductItemContentBaseData[] {
			new GameStoreProductItemContentSceneLimitationData (new GameSceneId[] {GameSceneId.Photo}),
		}
			);
		itemData.Name = "Photobooth";
		mStoreProductDatas.Add (itemData);
		
		// One purchase grants both the consumable release and all dress packs.
		itemData = new TallenorStoreProductItemData (
			EncryptionPrefix, 
			gamePluginManager.StoreProductBundleIdentifier (GameStoreProductId.SceneLimitation_Food_Dresses), 
			"txt_store_product_title_06", 
			new TallenorUISpriteButtonData ("puppy_store_btn_food", string.Empty), 
			string.Empty, 
			new TallenorStoreProductItemContentBaseData[] {
			new GameStoreProductItemConsumeCategoryData (),
			new GameStoreProductItemContentDressModelPackData (dressModelPackNames),
		}
			);
		itemData.Name = "Food_Dress_Bedroom";
		mStoreProductDatas.Add (itemData);

		itemData = new TallenorStoreProductItemData (
			EncryptionPrefix, 
			gamePluginManager.StoreProductBundleIdentifier (GameStoreProductId.Unlock_Puppies), 
			"txt_store_product_title_07", 
			new TallenorUISpriteButtonData ("puppy_store_btn_puppyall", string.Empty), 
			string.Empty, 
			new TallenorStoreProductItemContentBaseData[] {
            new GameStoreProductItemPuppyData ()
        }
			 );
		itemData.Name = "Puppy";
		mStoreProductDatas.Add (itemData);
	}
	
	public List<TallenorStoreProductItemData> StoreProductDatas {
		get {
			return mStoreProductDatas;
		}
	}
	
	/// <summary>
	/// Looks up the full bundle by bundle id and returns false if no listed product has that id.
	/// </summary>
	public bool IsAllContentsObtained ()
	{
		string allProductBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier (GameStoreProductId.Unlock_All);
		foreach (TallenorStoreProductItemData productItemData in mStoreProductDatas) {
			if (productItemData.BundleId == allProductBundleId) {
				return productItemData.IsContentsObtained;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Matches by bundle id, so two products resolving to the same id would always report the first
	/// one found.
	/// </summary>
	public bool IsTargetProductContentsObtained (GameStoreProductId pProductId)
	{
		string productBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier (pProductId);
		foreach (TallenorStoreProductItemData productItemData in mStoreProductDatas) {
			if (productItemData.BundleId == productBundleId) {
				return productItemData.IsContentsObtained;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Purchases only the first product whose bundle id matches and flushes after the purchase. An
	/// unknown id does nothing.
	/// </summary>
	public void PurchaseStoreProduct (string pProductBundleId)
	{
		foreach (TallenorStoreProductItemData productItemData in mStoreProductDatas) {
			if (productItemData.BundleId == pProductBundleId) {
				productItemData.Purchase ();
				SaveRecord ();
				break;
			}
		}
	}
	#endregion
	
	#region 所有Character动画配置
	public string CharacterRootBoneName {
		get { return "doll"; }
	}
	
	// We need to reconfig character animation flow data.
	// Therefore, do not use GameSceneRoleAnimControl's Flow Control.
	TallenorRoleIdleAnimData mCharacterBasicIdleAnimData;
	TallenorRoleIdleAnimData mCharacterWithStickBasicIdleAnimData;
	TallenorRoleIdleAnimData mCharacterAnimData_Basic_Stand;
	TallenorRoleIdleAnimData mCharacterAnimData_Basic_Sit;
	TallenorRoleIdleAnimData mCharacterAnimData_Basic_StandToSit;
	TallenorRoleIdleAnimData mCharacterAnimData_Basic_SitToStand;
	public TallenorRoleIdleAnimData mCharacterFaceIdleAnimData;
	TallenorRoleIdleAnimData mCharacterDanceMusicAnimData;
	public TallenorRoleIdleAnimData[] mCharacterDanceEntanceAnimDatas;
	
	TallenorRoleIdleAnimData mCharacterAwardAnimData;

	public TallenorRoleIdleAnimData mCharacterBow;
	public TallenorRoleIdleAnimData mCharacterReBow;
	public TallenorRoleIdleAnimData mCharacterLookUp;
	public TallenorRoleIdleAnimData mCharacterReLookUp;
	public TallenorRoleIdleAnimData mCharacterClosedEyes;
	public TallenorRoleIdleAnimData mCharacterOpenEyes;
	public TallenorRoleIdleAnimData mCharacterPain;
	public TallenorRoleIdleAnimData mCharacterSmell;
	public TallenorRoleIdleAnimData mCharacterLeftORRight;
	public TallenorRoleIdleAnimData mCharacterOpenEyeAfterSteam;
	public TallenorRoleIdleAnimData mCharacterCloseEyeAfterSteam;
	public TallenorRoleIdleAnimData mCharacterOnStickAppear;
	public TallenorRoleIdleAnimData mCharacterOnStickDisappear;

	public GameObject mLastStickObj = null;
	public TallenorRoleIdleAnimData mCharaterShowerStart; 
	public TallenorRoleIdleAnimData mCharaterShowerEnd; 
	public TallenorRoleIdleAnimData mCharaterStandby;

	public TallenorRoleIdleAnimData mCharaterShowerFirst; 
	public TallenorRoleIdleAnimData mCharaterShowerSecond; 
	public TallenorRoleIdleAnimData mCharaterWater; 
	public TallenorRoleIdleAnimData mCharaterSpaHappy;

	public TallenorRoleIdleAnimData mCharaterTouchStand;
	public TallenorRoleIdleAnimData mCharaterTouchSeat;


	List<TallenorRoleIdleAnimData> mCharacterDressPoseAnimDatas;
	List<TallenorRoleIdleAnimData> mCharacterDressAnimDatas_Stand;
	List<TallenorRoleIdleAnimData> mCharacterDressAnimDatas_Sit;
	List<TallenorRoleIdleAnimData> mCharacterDressWithStickPoseAnimDatas;
	
	List<TallenorRoleIdleAnimData> mCharacterMakeupPoseAnimDatas;
	List<TallenorRoleIdleAnimData> mCharacterSpaEyePoseAnimDatas;
	
	List<TallenorRoleIdleAnimData> mCharacterSpaPoseAnimDatas;
	
	List<TallenorRoleIdleAnimData> mCharacterCarpetPoseAnimDatas;	
	
	List<TallenorRoleIdleAnimData> mCharacterGetOffAnimDatas;
	List<TallenorRoleIdleAnimData> mCharacterCarpetWaveAnimDatas;	
	
	List<TallenorRoleIdleAnimData> mCharacterPhotoPoseAnimDatas;	
	List<TallenorRoleIdleAnimData> mCharacterDancePoseAnimDatas;	
	
	List<TallenorRoleIdleAnimData> mCharacterWalkStopAnimDatas;	
	
	List<TallenorRoleIdleAnimData> mCharacterCupRandomAnimDatas;	
	List<TallenorRoleIdleAnimData> mCharacterLoseAnimDatas;	
	
	TallenorRoleIdleAnimPlayerData mCharacterDressPoseAnimPlayerData;
	TallenorRoleIdleAnimPlayerData mCharacterDressWithStickPoseAnimPlayerData;
	TallenorRoleIdleAnimPlayerData mCharacterMakeupPoseAnimPlayerData;
	TallenorRoleIdleAnimPlayerData mCharacterSpaEyeAnimPlayerData;
	TallenorRoleIdleAnimPlayerData mCharacterSpaAnimPlayerData;
	TallenorRoleIdleAnimPlayerData mCharacterPhotoPoseAnimPlayerData;
	TallenorRoleIdleAnimPlayerData mCharacterDancePoseAnimPlayerData;
	TallenorRoleIdleAnimPlayerData mCharacterPhotoWithStickPoseAnimPlayerData;
	
	TallenorRoleIdleAnimPlayerData mCharacterDanceMusicAnimPlayerData;
	TallenorRoleIdleAnimPlayerData mCharacterRedCarpetAnimPlayerData;
	TallenorRoleIdleAnimPlayerData mCharacterRedCarpetPoseOneByOneData;
	TallenorRoleIdleAnimPlayerData mCharacterRedCarpetGetOffData;
	
	TallenorRoleIdleAnimPlayerData mCharacterCupIdelAnimPlayerData;
	TallenorRoleIdleAnimPlayerData mCharacterCupPoseAnimPlayerData;
	TallenorRoleIdleAnimPlayerData mCharacterCupAwardAnimPlayerData;
	TallenorRoleIdleAnimPlayerData mCharacterCupLoseAnimPlayerData;
	TallenorRoleIdleAnimPlayerData[] mCharacterDanceEntancePoseAnimPlayerDatas;
	
	
	public TallenorRoleIdleAnimPlayerData CharacterDressPoseAnimPlayerData {
		get {
			return mCharacterDressPoseAnimPlayerData;
		}
	}
	
	public TallenorRoleIdleAnimPlayerData CharacterDressWithStickPoseAnimPlayerData {
		get {
			return mCharacterDressWithStickPoseAnimPlayerData;
		}
	}
	
	public TallenorRoleIdleAnimPlayerData CharacterMakeupPoseAnimPlayerData {
		get {
			return mCharacterMakeupPoseAnimPlayerData;
		}
	}
	
	public TallenorRoleIdleAnimPlayerData CharacterSpaEyeAnimPlayerData {
		get {
			return mCharacterSpaEyeAnimPlayerData;
		}
	}
	
	public TallenorRoleIdleAnimPlayerData CharacterSpaAnimPlayerData {
		get {
			return mCharacterSpaAnimPlayerData;
		}
	}
	
	public TallenorRoleIdleAnimPlayerData CharacterPhotoPoseAnimPlayerData {
		get {
			return mCharacterPhotoPoseAnimPlayerData;
		}
	}
	
	public TallenorRoleIdleAnimPlayerData CharacterDancePoseAnimPlayerData {
		get {
			return mCharacterDancePoseAnimPlayerData;
		}
	}
	
	public TallenorRoleIdleAnimPlayerData[] CharacterDanceEntancePoseAnimPlayerDatas {
		get {
			return mCharacterDanceEntancePoseAnimPlayerDatas;
		}
	}
	
	public TallenorRoleIdleAnimPlayerData CharacterPhotoWithStickPoseAnimPlayerData {
		get {
			return mCharacterPhotoWithStickPoseAnimPlayerData;
		}
	}
	
	public TallenorRoleIdleAnimPlayerData CharacterDanceMusicAnimPlayerData {
		get {
			return mCharacterDanceMusicAnimPlayerData;
		}
	}
	
	public TallenorRoleIdleAnimPlayerData CharacterRedCarpetAnimPlayerData {
		get {
			return mCharacterRedCarpetAnimPlayerData;
		}
	}
	
	public TallenorRoleIdleAnimPlayerData CharacterRedCarpetOneByOnePlayerData {
		get {
			return mCharacterRedCarpetPoseOneByOneData;
		}
	}

	public TallenorRoleIdleAnimPlayerData CharacterRedCarpetGetOffData {
		get {
			return mCharacterRedCarpetGetOffData;
		}
	}
	
	
	public TallenorRoleIdleAnimPlayerData CharacterCupIdelAnimPlayerData {
		get {
			return mCharacterCupIdelAnimPlayerData;
		}
	}
	
	public TallenorRoleIdleAnimPlayerData CharacterCupPoseAnimPlayerData {
		get {
			return mCharacterCupPoseAnimPlayerData;
		}
	}
	
	public TallenorRoleIdleAnimPlayerData CharacterCupAwardPlayerData {
		get {
			return mCharacterCupAwardAnimPlayerData;
		}
	}
	
	public TallenorRoleIdleAnimPlayerData CharacterCupLosePlayerData {
		get {
			return mCharacterCupLoseAnimPlayerData;
		}
	}
	
	/// <summary>
	/// Creates each animation entry, groups them into lists, and wraps the lists in animation
	/// player objects. Each player stores references, so a list must be filled before the scene
	/// that uses it plays it.
	/// </summary>
	void InitMainCharacerInfos ()
	{
		mCharacterBasicIdleAnimData = new TallenorRoleIdleAnimData ("breathe");
		mCharacterWithStickBasicIdleAnimData = new TallenorRoleIdleAnimData (string.Empty);
		mCharacterFaceIdleAnimData = new TallenorRoleIdleAnimData ("face_breathe");
		mCharacterDanceMusicAnimData = new TallenorRoleIdleAnimData ("dance");
		
		mCharacterAwardAnimData = new TallenorRoleIdleAnimData (string.Empty);
		
		// Three entrance clips. The loop further down builds one play-once player for each, index
		// for index.
		mCharacterDanceEntanceAnimDatas = new TallenorRoleIdleAnimData[3];
		mCharacterDanceEntanceAnimDatas [0] = new TallenorRoleIdleAnimData ("entrance01");
		mCharacterDanceEntanceAnimDatas [1] = new TallenorRoleIdleAnimData ("entrance02");
		mCharacterDanceEntanceAnimDatas [2] = new TallenorRoleIdleAnimData ("entrance03");

		mCharacterAnimData_Basic_Stand = new TallenorRoleIdleAnimData ("Standby", new TallenorRoleIdleAnimAudioData ("2.04"));
		mCharacterAnimData_Basic_Sit = new TallenorRoleIdleAnimData ("Seat", new TallenorRoleIdleAnimAudioData ("2.04"));
		mCharacterAnimData_Basic_StandToSit = new TallenorRoleIdleAnimData ("stand_seat");
		mCharacterAnimData_Basic_SitToStand = new TallenorRoleIdleAnimData ("seat_stand");

		mCharacterBow = new TallenorRoleIdleAnimData ("face_headdown");
		mCharacterReBow = new TallenorRoleIdleAnimData ("face_headdown0");
		mCharacterLookUp = new TallenorRoleIdleAnimData ("face_headup");
		mCharacterReLookUp = new TallenorRoleIdleAnimData ("face_headup0");
		mCharacterClosedEyes = new TallenorRoleIdleAnimData ("face_closeeyes");
		mCharacterOpenEyes = new TallenorRoleIdleAnimData ("face_openeyes");
		mCharacterPain = new TallenorRoleIdleAnimData ("spa_pain", new TallenorRoleIdleAnimAudioData("3.17"));
		mCharacterSmell = new TallenorRoleIdleAnimData ("spa_perfume", new TallenorRoleIdleAnimAudioData("3.14"));
		mCharacterLeftORRight = new TallenorRoleIdleAnimData ("spa_look", new TallenorRoleIdleAnimAudioData("3.6"));
		mCharacterOpenEyeAfterSteam = new TallenorRoleIdleAnimData ("spa_zhengmian0", new TallenorRoleIdleAnimAudioData("3.16"));
		mCharacterCloseEyeAfterSteam = new TallenorRoleIdleAnimData ("spa_zhengmian", new TallenorRoleIdleAnimAudioData("3.16"));
		mCharaterStandby = new TallenorRoleIdleAnimData ("Standby", new TallenorRoleIdleAnimAudioData("2.04"));
		mCharaterShowerStart = new TallenorRoleIdleAnimData ("boutique_eyes");
		mCharaterShowerEnd = new TallenorRoleIdleAnimData ("boutique_eyes_002");
		mCharaterShowerFirst = new TallenorRoleIdleAnimData ("boutique_rinse_001");
		mCharaterShowerSecond = new TallenorRoleIdleAnimData ("boutique_rinse_002");
		mCharaterWater = new TallenorRoleIdleAnimData ("boutique_water");
		mCharaterSpaHappy = new TallenorRoleIdleAnimData ("boutique_happy");
		mCharacterDressPoseAnimDatas = new List<TallenorRoleIdleAnimData> ();
		List<TallenorRoleIdleAnimAppendContentData> appendContentData = new List<TallenorRoleIdleAnimAppendContentData>();
		mCharacterDressPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("shangzhuangshow", new TallenorRoleIdleAnimAudioData("3.3")));
		mCharacterDressPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("xiazhuangshow", new TallenorRoleIdleAnimAudioData("3.4")));
		mCharacterDressPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("turn", new TallenorRoleIdleAnimAudioData("3.2")));
		mCharacterDressPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("hi", new TallenorRoleIdleAnimAudioData("3.1")));
		mCharacterDressPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("shakehead", new TallenorRoleIdleAnimAudioData("3.5")));

		mCharaterTouchStand = new TallenorRoleIdleAnimData ("interaction01", new TallenorRoleIdleAnimAudioData("2.04"));
		mCharaterTouchSeat = new TallenorRoleIdleAnimData ("interaction04", new TallenorRoleIdleAnimAudioData("2.07"));

		mCharacterDressAnimDatas_Stand = new List<TallenorRoleIdleAnimData> ();
		mCharacterDressAnimDatas_Stand.Add (new TallenorRoleIdleAnimData ("pose01", new TallenorRoleIdleAnimAudioData("2.18")));
		mCharacterDressAnimDatas_Stand.Add (new TallenorRoleIdleAnimData ("pose02", new TallenorRoleIdleAnimAudioData("2.19")));
		mCharacterDressAnimDatas_Stand.Add (new TallenorRoleIdleAnimData ("pose05", new TallenorRoleIdleAnimAudioData("2.22")));
		mCharacterDressAnimDatas_Sit = new List<TallenorRoleIdleAnimData> ();
		mCharacterDressAnimDatas_Sit.Add (new TallenorRoleIdleAnimData ("pose03", new TallenorRoleIdleAnimAudioData("2.20")));
		mCharacterDressAnimDatas_Sit.Add (new TallenorRoleIdleAnimData ("pose04", new TallenorRoleIdleAnimAudioData("2.21")));
		
		mCharacterDressWithStickPoseAnimDatas = new List<TallenorRoleIdleAnimData> ();
		
		mCharacterMakeupPoseAnimDatas = new List<TallenorRoleIdleAnimData> ();
		mCharacterMakeupPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("face_look", new TallenorRoleIdleAnimAudioData("3.6")));
		mCharacterMakeupPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("face_shakehead", new TallenorRoleIdleAnimAudioData("3.7")));
		mCharacterMakeupPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("face_sing", new TallenorRoleIdleAnimAudioData("3.2")));

		mCharacterSpaPoseAnimDatas = new List<TallenorRoleIdleAnimData> ();
		mCharacterSpaPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("facenod", new TallenorRoleIdleAnimAudioData("3.8")));
		mCharacterSpaPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("facelookhappy", new TallenorRoleIdleAnimAudioData("3.9")));
		mCharacterSpaPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("facehi", new TallenorRoleIdleAnimAudioData("3.10")));
		mCharacterSpaEyePoseAnimDatas = new List<TallenorRoleIdleAnimData> ();
		mCharacterSpaEyePoseAnimDatas.Add (new TallenorRoleIdleAnimData ("face_breathe"));
		
		mCharacterPhotoPoseAnimDatas = new List<TallenorRoleIdleAnimData> ();
		mCharacterPhotoPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("pose1", new TallenorRoleIdleAnimAudioData("3.11")));
		mCharacterPhotoPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("pose2", new TallenorRoleIdleAnimAudioData("3.12")));
		mCharacterPhotoPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("pose3", new TallenorRoleIdleAnimAudioData("3.13")));
		mCharacterPhotoPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("pose4"));
		mCharacterPhotoPoseAnimDatas.Add (new TallenorRoleIdleAnimData ("pose5"));
		
		mCharacterDancePoseAnimDatas = new List<TallenorRoleIdleAnimData> ();
		mCharacterDancePoseAnimDatas.Add (new TallenorRoleIdleAnimData ("entrance01circle"));
		mCharacterDancePoseAnimDatas.Add (new TallenorRoleIdleAnimData ("entrance02circle"));
		mCharacterDancePoseAnimDatas.Add (new TallenorRoleIdleAnimData ("entrance03circle"));
		// The dress pose player is configured through stand, sit and turn data instead of the
		// constructor, with NeedChangeStyle set.
		mCharacterDressPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData ();
		mCharacterDressPoseAnimPlayerData.NeedChangeStyle = true;
		mCharacterDressPoseAnimPlayerData.SetStandData (mCharacterAnimData_Basic_Stand, mCharacterDressAnimDatas_Stand);
		mCharacterDressPoseAnimPlayerData.SetSitData (mCharacterAnimData_Basic_Sit, mCharacterDressAnimDatas_Sit);
		mCharacterDressPoseAnimPlayerData.setTurnData (mCharacterAnimData_Basic_StandToSit, mCharacterAnimData_Basic_SitToStand);
		
		// Uses the constructor form taking a switch mode, a float setting, an idle entry and a
		// list of entries.
		mCharacterDressWithStickPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
		                                                                             0.4f,
		                                                                             mCharacterWithStickBasicIdleAnimData,
		                                                                             mCharacterDressWithStickPoseAnimDatas);
		mCharacterMakeupPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
		                                                                     0.5f,
		                                                                     mCharacterFaceIdleAnimData,
		                                                                     mCharacterMakeupPoseAnimDatas);
		mCharacterSpaEyeAnimPlayerData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
		                                                                 0.8f,
		                                                                 mCharacterFaceIdleAnimData,
		                                                                 mCharacterSpaEyePoseAnimDatas);
		mCharacterSpaAnimPlayerData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 
		                                                              0.5f, 
		                                                              mCharacterFaceIdleAnimData, 
		                                                              mCharacterSpaPoseAnimDatas);
		// Configured identically to the dress pose player and backed by the same stand and sit
		// lists, so a change to one of those lists affects both.
		mCharacterPhotoPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData ();
		mCharacterPhotoPoseAnimPlayerData.NeedChangeStyle = true;
		mCharacterPhotoPoseAnimPlayerData.SetStandData (mCharacterAnimData_Basic_Stand, mCharacterDressAnimDatas_Stand);
		mCharacterPhotoPoseAnimPlayerData.SetSitData (mCharacterAnimData_Basic_Sit, mCharacterDressAnimDatas_Sit);
		mCharacterPhotoPoseAnimPlayerData.setTurnData (mCharacterAnimData_Basic_StandToSit, mCharacterAnimData_Basic_SitToStand);
		
		mCharacterDancePoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 
		                                                                    0.6f, 
		                                                                    mCharacterBasicIdleAnimData, 
		                                                                    mCharacterDancePoseAnimDatas);
		
		// The array size 3 matches mCharacterDanceEntanceAnimDatas; the loop bound must stay in
		// step with both.
		mCharacterDanceEntancePoseAnimPlayerDatas = new TallenorRoleIdleAnimPlayerData[3];
		for (int i = 0; i < 3; ++i) {
			mCharacterDanceEntancePoseAnimPlayerDatas [i] = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce,
			                                                                            -1,
			                                                                            mCharacterDanceEntanceAnimDatas [i]);
		}
		
		mCharacterDanceMusicAnimPlayerData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce,
		                                                                     -1,
		                                                                     mCharacterDanceMusicAnimData);
		
		mCharacterPhotoWithStickPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
		                                                                             0.6f,
		                                                                             mCharacterWithStickBasicIdleAnimData,
		                                                                             mCharacterDressWithStickPoseAnimDatas);
		
		mCharacterRedCarpetAnimPlayerData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
		                                                                    0.1f,
		                                                                    mCharacterBasicIdleAnimData,
		                                                                    mCharacterCarpetPoseAnimDatas);
		
		mCharacterRedCarpetPoseOneByOneData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOne,
		                                                                          1f,
		                                                                          mCharacterBasicIdleAnimData,
		                                                                          mCharacterCarpetPoseAnimDatas);

		mCharacterRedCarpetGetOffData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOne,
		                                                                 1f,
		                                                                 mCharacterBasicIdleAnimData,
		                                                                 mCharacterGetOffAnimDatas);
		
		mCharacterCupIdelAnimPlayerData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce,
		                                                                  -1,
		                                                                  mCharacterBasicIdleAnimData);
		
		mCharacterCupPoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently,
		                                                                  1f,
		                                                                  mCharacterBasicIdleAnimData,
		                                                                  mCharacterCarpetPoseAnimDatas);
		
		mCharacterCupAwardAnimPlayerData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce,
		                                                                   -1,
		                                                                   mCharacterAwardAnimData);
		
		mCharacterCupLoseAnimPlayerData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOne,
		                                                                  1f,
		                                                                  mCharacterBasicIdleAnimData,
		                                                                  mCharacterLoseAnimDatas);

		// Six pairs of values between 0 and 1, one pair per row. The spa scene reads them through
		// this public field.
		mRandPimplePos = new float[,] {
			{0.420898437f, 0.368164062f},
			{0.365234375f, 0.44042968750f},
			{0.498046875f, 0.64257812500f},
			{0.574218750f, 0.63671875000f},
			{0.648437500f, 0.42578125000f},
			{0.568359375f, 0.55859375000f}
		};
		
		mIsCanEaserPimple = new bool[10];
		mIsOverPimple = new bool[6];
		
		mRandMaskMarkPos = new float[,]
		{
			{0.463867187f, 0.647460937f},
			{0.641601562f, 0.643554687f},
			{0.444335937f, 0.428710937f},
			{0.552734375f, 0.478515625f},
			{0.661132812f, 0.428710937f},
			{0.551757812f, 0.478515625f}
		};
		// Four flag arrays of length 6, one flag per row of the position tables above. They are
		// public, so the scene code sets and clears them directly.
		mIsOverCleanser = new bool[6];
		mIsOverCorneum = new bool[6];
		mIsOverMask = new bool[6];
		mIsOverConcealer = new bool[6];
		mRandPouchMarkPos = new float[,]
		{
			{0.346679687f, 0.477539062f},
			{0.758789062f, 0.475585937f}
		};
		// Two flags, matching the two rows of mRandPouchMarkPos.
		mIsOverPouch = new bool[2];
		mRandconcealerMarkPos = new float[,]
		{
			{0.444335937f, 0.428710937f},
			{0.661132812f, 0.428710937f}
		};

		// Maps each scene id to a name string. A lookup with a scene missing from this table would
		// throw KeyNotFoundException.
		mSceneName = new Dictionary<GameSceneId, string> ();
		mSceneName.Add (GameSceneId.Main, "CoverPage");
		mSceneName.Add (GameSceneId.Dress, "DressUp Scene");
		mSceneName.Add (GameSceneId.Store, "Store Scene");
		mSceneName.Add (GameSceneId.Feed, "Feed Scene");
		mSceneName.Add (GameSceneId.Photo, "Photo Scene");
		mSceneName.Add (GameSceneId.Bedroom, "Bedroom Scene");
		mSceneName.Add (GameSceneId.Bathroom, "Bathroom Scene");
		mSceneName.Add (GameSceneId.Clinic, "Clinic Scene");
		mSceneName.Add (GameSceneId.Park, "Park Scene");
		mSceneName.Add (GameSceneId.Race, "Race Scene");
		mSceneName.Add (GameSceneId.Map, "Map Scene");
		mSceneName.Add (GameSceneId.Home, "Home Scene");
		mSceneName.Add (GameSceneId.PaintGame, "PaintGame");

		// Display names for the six puppies, keyed by id. The field is public, so callers read it
		// directly.
		mPuppyName = new Dictionary<GamePuppyId, string> ();
		mPuppyName.Add (GamePuppyId.PuppyId_Puppy1, "Tallenor");
		mPuppyName.Add (GamePuppyId.PuppyId_Puppy2, "Roxy");
		mPuppyName.Add (GamePuppyId.PuppyId_Puppy3, "Lucy");
		mPuppyName.Add (GamePuppyId.PuppyId_Puppy4, "Lola");
		mPuppyName.Add (GamePuppyId.PuppyId_Puppy5, "Molly");
		mPuppyName.Add (GamePuppyId.PuppyId_Puppy6, "Daisy");
	}
	#endregion
	
	#region vip狗狗活动item配置
	private Dictionary<GameItemId, int> mItemNumber;
	public Dictionary<GameItemId, int> ItemNumber {
		get {
			return mItemNumber;
		}
	}
	
	/// <summary>
	/// Sets the five status slot positions, spaced 120 apart from -240 to 240 on x, fills the item
	/// counts, then builds the feed animation tables.
	/// </summary>
	private void initItemsData ()
	{
		mStatusValueObjsPos = new Vector3[] {
			new Vector3 (-240, 0),
			new Vector3 (-120, 0),
			new Vector3 (0, 0),
			new Vector3 (120, 0),
			new Vector3 (240, 0),
		};

		// Every feed item starts at 99. The table is separate from the consumable counts and is
		// not persisted in this class.
		mItemNumber = new Dictionary<GameItemId, int>();
		mItemNumber.Add(GameItemId.Feed_Beef, 99);
		mItemNumber.Add(GameItemId.Feed_DogFood, 99);
		mItemNumber.Add(GameItemId.Feed_Egg, 99);
		mItemNumber.Add(GameItemId.Feed_Milk, 99);
		mItemNumber.Add(GameItemId.Feed_Sausage, 99);
		mItemNumber.Add(GameItemId.Feed_Cake, 99);
		mItemNumber.Add(GameItemId.Feed_IceCream, 99);
		mItemNumber.Add(GameItemId.Feed_Popsicle, 99);

		initFeedItemsData ();
	}
	#endregion
	#region StuffFeed物体管理
	private Vector3[] mStatusValueObjsPos;
	public Vector3[] StatusValueObjsPos {
		get{
			return mStatusValueObjsPos;
		}
	}
	
	/// <summary>
	/// A plain in-memory value; it is not saved and resets to 0 on each launch.
	/// </summary>
	int mPhysicalValue;
	public int PhysicalValue {
		get { return mPhysicalValue; }
		set { mPhysicalValue = value; }
	}
	#endregion
	
	#region  stuff喂食相关
	private string[] mFeedDogFoodContainerAni;
	private string[] mFeedDogFoodItemAni;
	private string[] mFeedDogFoodAni;
	public string[] FeedDogFoodContainerAni {
		get{
			return mFeedDogFoodContainerAni;
		}
	}
	public string[] FeedDogFoodItemAni {
		get{
			return mFeedDogFoodItemAni;
		}
	}
	public string[] FeedDogFoodAni {
		get{
			return mFeedDogFoodAni;
		}
	}
	
	private string[] mFeedMilkContainerAni;
	private string[] mFeedMilkItemAni;
	private string[] mFeedMilkAni;
	public string[] FeedMilkContainerAni {
		get{
			return mFeedMilkContainerAni;
		}
	}
	public string[] FeedMilkItemAni {
		get{
			return mFeedMilkItemAni;
		}
	}
	public string[] FeedMilkAni {
		get{
			return mFeedMilkAni;
		}
	}
	
	private string[] mFeedBeefContainerAni;
	private string[] mFeedBeefItemAni;
	private string[] mFeedBeefAni;
	public string[] FeedBeefContainerAni {
		get{
			return mFeedBeefContainerAni;
		}
	}
	public string[] FeedBeefItemAni {
		get{
			return mFeedBeefItemAni;
		}
	}
	public string[] FeedBeefAni {
		get{
			return mFeedBeefAni;
		}
	}
	
	private string[] mFeedEggContainerAni;
	private string[] mFeedEggItemAni;
	private string[] mFeedEggAni;
	public string[] FeedEggContainerAni {
		get{
			return mFeedEggContainerAni;
		}
	}
	public string[] FeedEggItemAni {
		get{
			return mFeedEggItemAni;
		}
	}
	public string[] FeedEggAni {
		get{
			return mFeedEggAni;
		}
	}
	
	private string[] mFeedSausageContainerAni;
	private string[] mFeedSausageItemAni;
	private string[] mFeedSausageAni;
	public string[] FeedSausageContainerAni {
		get{
			return mFeedSausageContainerAni;
		}
	}
	public string[] FeedSausageItemAni {
		get{
			return mFeedSausageItemAni;
		}
	}
	public string[] FeedSausageAni {
		get{
			return mFeedSausageAni;
		}
	}
	
	private string[] mFeedCakeContainerAni;
	private string[] mFeedCakeItemAni;
	private string[] mFeedCakeAni;
	public string[] FeedCakeContainerAni {
		get{
			return mFeedCakeContainerAni;
		}
	}
	public string[] FeedCakeItemAni {
		get{
			return mFeedCakeItemAni;
		}
	}
	public string[] FeedCakeAni {
		get{
			return mFeedCakeAni;
		}
	}
	
	private string[] mFeedIcecreamContainerAni;
	private string[] mFeedIcecreamItemAni;
	private string[] mFeedIcecreamAni;
	public string[] FeedIcecreamContainerAni {
		get{
			return mFeedIcecreamContainerAni;
		}
	}
	public string[] FeedIcecreamItemAni {
		get{
			return mFeedIcecreamItemAni;
		}
	}
	public string[] FeedIcecreamAni {
		get{
			return mFeedIcecreamAni;
		}
	}
	
	private string[] mFeedPopsicleContainerAni;
	private string[] mFeedPopsicleItemAni;
	private string[] mFeedPopsicleAni;
	public string[] FeedPopsicleContainerAni {
		get{
			return mFeedPopsicleContainerAni;
		}
	}
	public string[] FeedPopsicleItemAni {
		get{
			return mFeedPopsicleItemAni;
		}
	}
	public string[] FeedPopsicleAni {
		get{
			return mFeedPopsicleAni;
		}
	}
	
	
	/// <summary>
	/// Each food gets three two-element string arrays. Some slots hold empty strings, and Cake,
	/// Icecream and Popsicle share the same item clip names.
	/// </summary>
	private void initFeedItemsData ()
	{
		mFeedDogFoodContainerAni = new string [] {"feed_dogfood_001", ""};
		mFeedDogFoodItemAni = new string [] {"feed_dogfood_002", "feed_dogfood_0020"};
		mFeedDogFoodAni = new string [] {"eatlook", "eat01"};
		
		mFeedMilkContainerAni = new string [] {"feed_milk_001", ""};
		mFeedMilkItemAni = new string [] {"feed_milk_003", "feed_milk_0030"};
		mFeedMilkAni = new string [] {"eatlook", "drink"};
		
		mFeedBeefContainerAni = new string [] {"feed_dish_001", ""};
		mFeedBeefItemAni = new string [] {"feed_beef_001", "feed_beef_0010"};
		mFeedBeefAni = new string [] {"eatlook", "eat02"};
		
		mFeedEggContainerAni = new string [] {"feed_dish_001", ""};
		mFeedEggItemAni = new string [] {"feed_egg_001", "feed_egg_0010"};
		mFeedEggAni = new string [] {"eatlook", "eat01"};
		
		mFeedSausageContainerAni = new string [] {"feed_dish_001", ""};
		mFeedSausageItemAni = new string [] {"feed_sausage_001", "feed_sausage_0010"};
		mFeedSausageAni = new string [] {"eatlook", "eat02"};
		
		mFeedCakeContainerAni = new string [] {"", ""};
		mFeedCakeItemAni = new string [] {"Take 001", "Take 0010"};
		mFeedCakeAni = new string [] {"eatlook", "eat_dangao"};
		
		mFeedIcecreamContainerAni = new string [] {"", ""};
		mFeedIcecreamItemAni = new string [] {"Take 001", "Take 0010"};
		mFeedIcecreamAni = new string [] {"eatlook", "eat_icecream"};
		
		mFeedPopsicleContainerAni = new string [] {"", ""};
		mFeedPopsicleItemAni = new string [] {"Take 001", "Take 0010"};
		mFeedPopsicleAni = new string [] {"eatlook", "eat_binggun"};
	}
	#endregion

	#region clinicScene动画配置
	Dictionary<GameCharacterAnimType, GameSceneSimpleAnimData> mGameSceneAnimDatas;
	Dictionary<GameCharacterAnimType, List<GameSceneSimpleAnimData>> mGameScenePlayerAnimDatas;
	Dictionary<GameAudioClipType, string> mGameSceneAudioClipDatas;
	Dictionary<GameAudioClipType, List<GameSceneSimpleAudioData>> mGameSceneAudioClipListData;
	List<GameSceneSimpleAudioData> mRaceSceneAudioClipDatas;
	List<GameSceneSimpleAudioData> mClinicSceneAudioClipDatas; 
	List<GameSceneSimpleAudioData> mShowerSceneAudioClipDatas;
	List<GameSceneSimpleAnimData> mParkStandPosAnims;
	List<GameSceneSimpleAnimData> mParkLiePosAnims;
	
	/// <summary>
	/// Fills the single-animation table for the clinic, race, bedroom and feed scenes, the
	/// clinic-finished sequence and the park pose pools, then builds the audio tables.
	/// </summary>
	private void InitClinicSceneAnimData ()
	{
		mGameSceneAnimDatas = new Dictionary<GameCharacterAnimType, GameSceneSimpleAnimData> ();
		mGameScenePlayerAnimDatas = new Dictionary<GameCharacterAnimType, List<GameSceneSimpleAnimData>> ();
		
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Common_Idle, new GameSceneSimpleAnimData ("Standby", "2.04"));
		
		//Clinic Scene
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Clinic_idle, new GameSceneSimpleAnimData ("clinic_stand"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Clinic_pain_0, new GameSceneSimpleAnimData ("clinic_pain_001", "2.26"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Clinic_pain_1, new GameSceneSimpleAnimData ("clinic_pain_002", "2.27"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Clinic_EatMedicine, new GameSceneSimpleAnimData ("clinic_medicine", "2.28"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Clinic_Happy_1, new GameSceneSimpleAnimData ("clinic_happy_001", "2.35"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Clinic_Happy_2, new GameSceneSimpleAnimData ("clinic_happy_002"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Clinic_TapPuppy,  new GameSceneSimpleAnimData ("hos_click", "2.04"));
		
		//Race Scene
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Race_Jump, new GameSceneSimpleAnimData ("jump"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Race_Run, new GameSceneSimpleAnimData ("run"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Race_Fallover, new GameSceneSimpleAnimData ("fallover"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Race_Win, new GameSceneSimpleAnimData ("win", "2.30"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Race_Idle, new GameSceneSimpleAnimData ("Standby"));
		
		//Bedroom Scene
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Bedroom_Cubs, new GameSceneSimpleAnimData ("bear", "2.24"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Bedroom_Nipple, new GameSceneSimpleAnimData ("sleepnipple", "2.25"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Bedroom_Nipple01, new GameSceneSimpleAnimData ("sleepnipple0"));
			
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Bedroom_Idle, new GameSceneSimpleAnimData ("Standby"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Bedroom_Lie, new GameSceneSimpleAnimData ("lie", "2.33"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Bedroom_LieBy, new GameSceneSimpleAnimData ("lieby"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Bedroom_Sleep, new GameSceneSimpleAnimData ("sleep", "2.23"));
		
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Bedroom_IdleToLie, new GameSceneSimpleAnimData ("stand_lie"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Bedroom_LieToSleep, new GameSceneSimpleAnimData ("lie_sleep"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Bedroom_SleepToLie, new GameSceneSimpleAnimData ("sleep_lie"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Bedroom_SleepToWake, new GameSceneSimpleAnimData ("sleepwake", "2.36"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.Bedroom_NO, new GameSceneSimpleAnimData ("interaction02"));
		
		//Feed Scene
		mGameSceneAnimDatas.Add (GameCharacterAnimType.FeedPose01, new GameSceneSimpleAnimData ("pose01", "2.18"));
		mGameSceneAnimDatas.Add (GameCharacterAnimType.FeedEatby, new GameSceneSimpleAnimData ("eatby","2.31"));
		
		
		//Clinic Scene
		List<GameSceneSimpleAnimData> clinicPoseAnims = new List<GameSceneSimpleAnimData> ();
		clinicPoseAnims.Add (new GameSceneSimpleAnimData ("cure_recovery"));
		clinicPoseAnims.Add (new GameSceneSimpleAnimData ("dress_01", "5.01"));
		clinicPoseAnims.Add (new GameSceneSimpleAnimData ("dress_04", "5.04"));
		clinicPoseAnims.Add (new GameSceneSimpleAnimData ("idle"));
		List<GameSceneSimpleAnimData> playerAnim = new List<GameSceneSimpleAnimData> ();
		playerAnim.Add (new GameSceneSimpleAnimData ("pose01"));
		playerAnim.Add (new GameSceneSimpleAnimData ("pose02"));
		playerAnim.Add (new GameSceneSimpleAnimData ("pose05"));
		playerAnim.Add (new GameSceneSimpleAnimData ("Standby"));
		playerAnim.Add (new GameSceneSimpleAnimData ("Standby"));
		// Clinic_Finished is the only type in the sequence table, so GameScenePlayerAnimDatas
		// returns null for every other type.
		mGameScenePlayerAnimDatas.Add (GameCharacterAnimType.Clinic_Finished, playerAnim);
		
		List<GameSceneSimpleAnimData> showerAnim = new List<GameSceneSimpleAnimData>();
		showerAnim.Add(new GameSceneSimpleAnimData("idle"));
		showerAnim.Add(new GameSceneSimpleAnimData("dress_04", "5.04"));
		
		//Park Scene
		mParkStandPosAnims = new List<GameSceneSimpleAnimData> ();
		mParkStandPosAnims.Add (new GameSceneSimpleAnimData ("pose01", "2.18"));
		mParkStandPosAnims.Add (new GameSceneSimpleAnimData ("pose02", "2.19"));
		mParkStandPosAnims.Add (new GameSceneSimpleAnimData ("pose05", "2.22"));
		
		// The seated pool that ParkSceneIdleRandomAnimList draws from in cases 1 and 2.
		mParkLiePosAnims = new List<GameSceneSimpleAnimData> ();
		mParkLiePosAnims.Add (new GameSceneSimpleAnimData ("pose03", "2.20"));
		mParkLiePosAnims.Add (new GameSceneSimpleAnimData ("pose04", "2.21"));

		InitClinicAndParkSceneAudioData ();
	}
	
	/// <summary>
	/// Returns null for a type that was never configured, so callers must check for null.
	/// </summary>
	public GameSceneSimpleAnimData GameSceneAnimDatas (GameCharacterAnimType pType)
	{
		if (mGameSceneAnimDatas.ContainsKey (pType)) {
			return mGameSceneAnimDatas [pType];
		}
		return null;
	}
	
	public List<GameSceneSimpleAnimData> GameScenePlayerAnimDatas (GameCharacterAnimType pType)
	{
		if (mGameScenePlayerAnimDatas.ContainsKey (pType)) {
			return mGameScenePlayerAnimDatas [pType];
		}
		return null;
	}
	
	/// <summary>
	/// The last park case played. Cases 0 and 3 leave the puppy standing, 1 and 2 leave it seated,
	/// and 5 means nothing has played yet.
	/// </summary>
	public int mCurParkRandomIndex = 5;
	/// <summary>
	/// Builds a new idle sequence, prefixing a transition when the previous case left the puppy in
	/// the other posture. For example, after case 1 (seated), a roll of 0 gives seat_stand,
	/// Standby, one random standing pose, then Standby with audio.
	/// </summary>
	public List<GameSceneSimpleAnimData> ParkSceneIdleRandomAnimList ()
	{
		List<GameSceneSimpleAnimData> simpleAnimDatas = new List<GameSceneSimpleAnimData> ();
		// Integer Random.Range excludes the upper bound, so only cases 0 to 3 occur and the switch
		// needs no default.
		int rand = UnityEngine.Random.Range (0, 4);
		switch (rand) {
		case 0:
			if(mCurParkRandomIndex != 5){
				if(mCurParkRandomIndex == 1 || mCurParkRandomIndex == 2){
					simpleAnimDatas.Add(new GameSceneSimpleAnimData("seat_stand"));
				}
			}
			mCurParkRandomIndex = rand;
			simpleAnimDatas.Add(new GameSceneSimpleAnimData("Standby"));
			rand = UnityEngine.Random.Range (0, mParkStandPosAnims.Count);
			simpleAnimDatas.Add(mParkStandPosAnims [rand]);
			simpleAnimDatas.Add(new GameSceneSimpleAnimData("Standby", "2.04"));
			break;
		case 1:
			if(mCurParkRandomIndex != 5){
				if(mCurParkRandomIndex == 1 || mCurParkRandomIndex == 2){
					simpleAnimDatas.Add(new GameSceneSimpleAnimData("seat_stand"));
				}
			}
			mCurParkRandomIndex = rand;
			simpleAnimDatas.Add(new GameSceneSimpleAnimData("Standby", "2.04"));
			simpleAnimDatas.Add(new GameSceneSimpleAnimData("stand_seat"));
			simpleAnimDatas.Add(new GameSceneSimpleAnimData("Seat"));
			rand = UnityEngine.Random.Range (0, mParkLiePosAnims.Count);
			simpleAnimDatas.Add(mParkLiePosAnims [rand]);
			simpleAnimDatas.Add(new GameSceneSimpleAnimData("Seat", "2.04"));
			break;
		// Case 2 starts seated, so it adds stand_seat only after a case that left the puppy
		// standing.
		case 2:
			if(mCurParkRandomIndex != 5){
				if(mCurParkRandomIndex == 0 || mCurParkRandomIndex == 3){
					simpleAnimDatas.Add(new GameSceneSimpleAnimData("stand_seat"));
				}
			}
			mCurParkRandomIndex = rand;
			simpleAnimDatas.Add(new GameSceneSimpleAnimData("Seat"));
			rand = UnityEngine.Random.Range (0, mParkLiePosAnims.Count);
			simpleAnimDatas.Add(mParkLiePosAnims [rand]);
			simpleAnimDatas.Add(new GameSceneSimpleAnimData("Seat", "2.04"));
			break;
		// Case 3 starts seated and ends standing, which is why it adds its own seat_stand in the
		// middle.
		case 3:
			if(mCurParkRandomIndex != 5){
				if(mCurParkRandomIndex == 0 || mCurParkRandomIndex == 3){
					simpleAnimDatas.Add(new GameSceneSimpleAnimData("stand_seat"));
				}
			}
			mCurParkRandomIndex = rand;
			simpleAnimDatas.Add(new GameSceneSimpleAnimData("Seat", "2.04"));
			simpleAnimDatas.Add(new GameSceneSimpleAnimData("seat_stand"));
			simpleAnimDatas.Add(new GameSceneSimpleAnimData("Standby"));
			rand = UnityEngine.Random.Range(0, mParkStandPosAnims.Count);
			simpleAnimDatas.Add(mParkStandPosAnims [rand]);
			simpleAnimDatas.Add(new GameSceneSimpleAnimData("Standby", "2.04"));
			break;
		}
		
		return simpleAnimDatas;
	}
	
	/// <summary>
	/// Maps each clip type to an audio id string. The list-valued table is left empty, so
	/// GameSceneAudioClipListDatas returns null for every type.
	/// </summary>
	private void InitClinicAndParkSceneAudioData()
	{
		mGameSceneAudioClipDatas = new  Dictionary<GameAudioClipType, string>();
		mGameSceneAudioClipListData = new Dictionary<GameAudioClipType, List<GameSceneSimpleAudioData>>();
		mClinicSceneAudioClipDatas = new List<GameSceneSimpleAudioData>();
		//Clinic Scene
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Clinic_ClipThornAudioClip, "5.01"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Clinic_ThornDropAudioClip, "5.02"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Clinic_SprayWorkAudioClip, "5.03"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Clinic_SyringWorkAudioClip, "5.04"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Clinic_HeatBeatAudioClip, "5.05"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Clinic_SpliceBoneAudioClip, "5.06"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Clinic_XRayMoveAudioClip, "5.07"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Clinic_XRayTipAudioClip, "5.08"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Clinic_KillBugsAudioClip, "5.10"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Clinic_SingleCompleteAudioClip, "1.08"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Clinic_SingleEffectAudioClip, "1.09"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Clinic_EatMedicineAudioClip, "2.28"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Clinic_Pain1AudioClip, "2.26"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Clinic_Pain2AudioClip, "2.27");
		
		
		//Shower  Scene
		mGameSceneAudioClipDatas.Add(GameAudioClipType.FireWork_Audio, "1.11"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Shower_BrushMoveAudio, "4.01"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Shower_BrushDropAudio, "1.02"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Shower_ShampooMoveAudio , "4.02"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Shower_ShowerWorkAudio, "4.03"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Shower_TowelWorkAudio, "4.02"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Shower_PerfumeWorkAudio, "4.04"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Shower_ToolFinishedAudio, "1.08"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Shower_StarsAudio, "1.05"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Shower_TapBubbleAudio, "1.06"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.common_GetGiftAudio, "1.03"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.common_GiftEffectAudio, "1.05"); 
		
		//Bedroom  Scene
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Bedroom_Clock_Click, "1.02"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Bedroom_Clock_Sound, "7.01"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Bedroom_Bear_Click, "7.02"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Bedroom_TableIamp_Click, "1.01"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Bedroom_Item_Down, "1.01");
		
		//Park  Scene
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_DropBoneOutAudio , "8.01"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_FlyPlateOutAudio, "8.02"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_TenissOutAudio , "8.02"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_WaterGunWaterAudio, "4.03"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_KissOutAudio, "8.03"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_BalloonExpAudio, "8.04"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_TapHeadAudio, "2.04"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_StandTapBodyAudio, "2.06"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_SeatTapBodyAudio, "2.07"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_TouchPuppyAudio, "2.05"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_PlayDropBoneAudio, "2.08"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_PlayWaterAudio, "2.17"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_PlayFlyPlateAndTenissReadyAudio, "2.09"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_PlatFlyPlateAndTenissGetAudio, "2.10"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_PlatFlyPlateAndTenissBackAudio, "2.11"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_PlayBigBallAudio, "2.14"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_PlayKissAudio, "2.13"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_PlayPaperBoxAudio, "2.12"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_PlayBalloonAudio, "2.15"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_PlayBalloonExpAudio, "2.16"); 
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Park_HitPuppyHead, "2.29");
		
		//Feed  Scene
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Feed_PourDogfood, "6.01");
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Feed_LookTo, "2.32");
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Feed_PourMilk, "6.02");
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Feed_PourEggs, "6.03");
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Feed_PourSausage, "6.04");
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Feed_PourBeef, "6.05");
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Feed_Eat01, "2.01");
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Feed_Eat02, "2.02");
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Feed_Eat03, "2.03");
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Feed_EatCake, "2.38");
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Feed_EatIcecream, "2.39");
		mGameSceneAudioClipDatas.Add(GameAudioClipType.Feed_EatPopsicle, "2.40");
	}
	
	/// <summary>
	/// A missing type returns string.Empty rather than null.
	/// </summary>
	public string GameSceneAudioClipData (GameAudioClipType pType)
	{
		if (mGameSceneAudioClipDatas.ContainsKey (pType)) {
			return mGameSceneAudioClipDatas [pType];
		}
		return string.Empty;
	}
	
	public List<GameSceneSimpleAudioData> GameSceneAudioClipListDatas (GameAudioClipType pType)
	{
		if (mGameSceneAudioClipListData.ContainsKey (pType)) {
			return mGameSceneAudioClipListData [pType];
		}
		return null;
	}
	
	public List<GameSceneSimpleAudioData> GameRaceAudioClipListData {
		get {
			return mRaceSceneAudioClipDatas;
		}
	}
	public List<GameSceneSimpleAudioData> GameHospitalAudioClipListData {
		get {
			return mClinicSceneAudioClipDatas;
		}
	}
	public List<GameSceneSimpleAudioData> GameShowerAudioClipListData {
		get {
			return mShowerSceneAudioClipDatas;
		}
	}
	#endregion
	
	#region ==========Scene Sign Scene Data Implement=============
	
	/// <summary>
	/// The key joins the scene and gesture enum names with an underscore; it is not hashed or
	/// verified, and it is not flushed.
	/// </summary>
	public void GestureIconUsed (GameSceneId pSceneId, RenreRia.SceneManagement.TallenorGestureType pGestureType)
	{
		PlayerPrefs.SetInt (pSceneId +"_"+ pGestureType, 1);
	}
	
	/// <summary>
	/// A missing key reads as 0, so a gesture counts as unused until GestureIconUsed records it.
	/// </summary>
	public bool GestureIconIsUsed (GameSceneId pSceneId, RenreRia.SceneManagement.TallenorGestureType pGestureType)
	{
		return PlayerPrefs.GetInt (pSceneId +"_"+ pGestureType) != 0;
	}
	
	TallenorRoleIdleAnimPlayerData mFansSignInAnimPlayerData;
	TallenorRoleIdleAnimPlayerData mFansSigningAnimPlayerData;
	
	/// <summary>
	/// Both players pass null as the idle entry and play their single animation one-by-one, once.
	/// </summary>
	private void InitSceneSignAnimInfos ()
	{
		mFansSignInAnimPlayerData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce,
		                                                            1f,
		                                                            null,
		                                                            new List<TallenorRoleIdleAnimData> {
			new TallenorRoleIdleAnimData ("sign_in")
		});
		
		mFansSigningAnimPlayerData = new TallenorRoleIdleAnimPlayerData (TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce,
		                                                             1f,
		                                                             null,
		                                                             new List<TallenorRoleIdleAnimData> {
			new TallenorRoleIdleAnimData ("signing")
		});
	}
	
	public TallenorRoleIdleAnimPlayerData FansSignInAnimPlayerData {
		get {
			return mFansSignInAnimPlayerData;
		}
	}
	
	public TallenorRoleIdleAnimPlayerData FansSigningAnimPlayerData {
		get {
			return mFansSigningAnimPlayerData;
		}
	}
	
	// 标识
	Dictionary<string, bool> mDressAddPopularValueCategories;
	Dictionary<GameSceneId, int> mScenePopularValues;
	Dictionary<string, int> mDressCategoryPopularValue;
	/// <summary>
	/// Does nothing unless a Dress entry exists. The Dress score is set to 30 plus the bonus of
	/// each listed name found in mDressCategoryPopularValue; a name listed twice adds its bonus
	/// twice. With no bonuses configured, the score is 30.
	/// </summary>
	public void UpdateDressPopularValue (List<string> pDressCategorys)
	{
		if (!mScenePopularValues.ContainsKey (GameSceneId.Dress)) {
			return ;
		}
		
		int popularValue = 30;
		foreach (string category in pDressCategorys) {
			if (mDressCategoryPopularValue.ContainsKey (category)) {
				popularValue += mDressCategoryPopularValue [category];
			}
		}

		mScenePopularValues [GameSceneId.Dress] = popularValue;
		Debug.Log("[ PopularValue: " + TotalPopularValues + " ] dress scene successfully update.");
	}
	
	
	/// <summary>
	/// Copies the keys of each dictionary before assigning through the indexer, because assigning
	/// while enumerating the live key collection would throw InvalidOperationException.
	/// </summary>
	public void ResetPopularValue ()
	{
		List<string> allAddCategories = new List<string> ();
		allAddCategories.AddRange (mDressAddPopularValueCategories.Keys);
		foreach (string category in allAddCategories) {
			if (mDressAddPopularValueCategories.ContainsKey (category)) {
				mDressAddPopularValueCategories [category] = false;
			}
		}
		
		List<GameSceneId> allScenePopularValues = new List<GameSceneId> ();
		allScenePopularValues.AddRange (mScenePopularValues.Keys);
		foreach (GameSceneId sceneId in allScenePopularValues) {
			if (mScenePopularValues.ContainsKey (sceneId)) {
				mScenePopularValues [sceneId] = 0;
			}
		}
	}
	
	/// <summary>
	/// Scenes without a score report 0.
	/// </summary>
	public int GetScenePopularValue (GameSceneId pSceneId)
	{
		if (mScenePopularValues.ContainsKey (pSceneId)) {
			return mScenePopularValues [pSceneId];
		}
		return 0;
	}
	
	/// <summary>
	/// Sums every scene's current score, recomputed on each read.
	/// </summary>
	public int TotalPopularValues {
		get {
			int totalValue = 0;
			foreach (int pSceneValue in mScenePopularValues.Values) {
				totalValue += pSceneValue;
			}
			return totalValue;
		}
	}
	
	/// <summary>
	/// Returns a new list, so callers may change it freely. An unknown main category throws
	/// KeyNotFoundException from the indexer before the null check is reached.
	/// </summary>
	public List<string> DressStepCategoryNames (GameDressMainCategory pGameDressMainCategory)
	{
		List<string> dressCategorys = new List<string> ();
		if (mDressCategoryStepInfos [pGameDressMainCategory] != null) {
			dressCategorys.AddRange (mDressCategoryStepInfos [pGameDressMainCategory].Values);
		}
		return dressCategorys;
	}

		/// <summary>
		/// Public working state for the spa and makeup scenes. Apart from the texture,
		/// InitMainCharacerInfos sets the sizes and contents of these arrays.
		/// </summary>
		public Texture mMakeupTexture;
		public float[,] mRandPimplePos;
		public bool[] mIsCanEaserPimple;
		public bool[] mIsOverPimple;
		public float[,] mRandMaskMarkPos;
		public bool[] mIsOverCleanser;
		public bool[] mIsOverMask;
		public bool[] mIsOverCorneum;
		public bool[] mIsOverConcealer;
		public float[,] mRandPouchMarkPos;
		public bool[] mIsOverPouch;
		public float[,] mRandconcealerMarkPos;




	#endregion

	#region ==========public crosssail funs==========
	// 选中的脸型了：国内还是国外的
	GameSelectFaceType mFaceType = GameSelectFaceType.None;
	/// <summary>
	/// None marks "not loaded yet". The first read loads the saved value, defaulting to
	/// Game_SelectFaceType_Out, and the setter saves and flushes immediately.
	/// </summary>
	public GameSelectFaceType SelectedFaceType {
		get {
			if (mFaceType == GameSelectFaceType.None) {
				mFaceType = (GameSelectFaceType) PlayerPrefs.GetInt("GameSelectFaceType", (int)GameSelectFaceType.Game_SelectFaceType_Out);
			}
			return mFaceType;
		}
		set { 
			mFaceType = value;
			PlayerPrefs.SetInt("GameSelectFaceType", (int)value);
			PlayerPrefs.Save();
		}
	}
	#endregion

	/// <summary>
	/// Treats any component above 1 as being on the 0–255 scale: (255, 128, 0) becomes about (1,
	/// 0.502, 0). A component of exactly 1 stays 1. Alpha is left at the struct default of 0,
	/// whatever pColor.a is.
	/// </summary>
	public Color ChangeColorToColor(Color pColor)
	{
		return new Color()
		{
			r = pColor.r > 1 ? pColor.r / 255f : pColor.r,
			g = pColor.g > 1 ? pColor.g / 255f : pColor.g,
			b = pColor.b > 1 ? pColor.b / 255f : pColor.b
		};
	}

	public bool HasUpdateCharacterInfo = false;

	/// <summary>
	/// True only when a caller has enabled the popup and mRateusShowed is still false.
	/// </summary>
	public bool CanShowRetausPopup
	{
		get{
			return mCanShowRetausPopup && !mRateusShowed;
		}
		set{
			mCanShowRetausPopup = value;
		}
	}
	private bool mCanShowRetausPopup = false;
	public bool mRateusShowed = false;


	#region 广告相关
	/// <summary>
	/// 插屏广告的关闭时间戳
	/// </summary>
	public float mInterstitialsFinishedTime = 0f;
	#endregion



	// 需要显示红点的活动列表
	List<string> rvRewardItemsList = new List<string>();

	/// <summary>
	/// Ignores null or empty names and creates the list if needed. Duplicates are skipped, so one
	/// entry exists per name.
	/// </summary>
	public void AddRvRewardItem(string pItemName)
	{
		if (String.IsNullOrEmpty (pItemName)) 
			return;
		if (rvRewardItemsList == null)
			rvRewardItemsList = new List<string> ();
		if (!rvRewardItemsList.Contains (pItemName)) {
			rvRewardItemsList.Add (pItemName);
		}
	}
	/// <summary>
	/// Creates the list if needed so the lookup never hits null. Because AddRvRewardItem rejects
	/// empty names, an empty name reports false.
	/// </summary>
	public bool HasRvRewardItem (string pItemName)
	{
		if (rvRewardItemsList == null)
			rvRewardItemsList = new List<string> ();
		return rvRewardItemsList.Contains (pItemName);
	}
	public string prince;
}
