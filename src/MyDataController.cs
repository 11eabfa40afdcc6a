/*
 * Stores the player's progress, purchases, unlocks and scores as key-value preferences through
 * static calls, with no cached values besides the Initialize flag. Most values go through
 * KTPlayerPrefs, while upgrade values and the quality setting use Unity's PlayerPrefs directly and
 * are saved at once. Keys join a fixed prefix with an index, an enum name or a bool, so each item
 * gets its own entry. Flags are written as a nonzero int and read back as true for any nonzero
 * value, so the exact number written does not matter to the readers. Counters are read, changed
 * and written back within one call.
 */
using UnityEngine;

public static class MyDataController
{
	#region KEYS
	private const string myNameKey = "myName";
	private const string myLastScoreKey = "myLastScore";
	private const string myHighestScoreKey = "myHighestScore";
	private const string mySecondHighestScoreKey = "mySecondHighestScore";
	private const string isNewHighestScoreKey = "isNewHighestScore";
	private const string myTotalKillsKey = "myTotalKills";
	private const string myTotalPointsKey = "myTotalPoints";
	private const string hasRemovedAdsKey = "hasRemovedAds";
	
	private const string magicItemKey = "magicItem_";
	private const string magicItemUnlockedKey = "magicItemUnlocked_";
	private const string upgradeItemKey = "upgradeItem_";
	private const string purchasedCharacterKey = "purchasedCharacter_";
	private const string myCurrentCharacterKey = "myCurrentCharacter";
	
	private const string tatooPurchaseKey = "tatooPurchaseKey";
	private const string myCurrentTatooKey = "myCurrentTatoo_";

	private const string weaponUnlockKey = "weaponUnlock";

	private const string mateFoundKey = "mateFound";

	private const string shelterUnlockedKey = "shelterUnlocked_";

	private const string mushroomCountKey = "mushroomCount";

	private const string tamedAnimalUnlockedKey = "tamedAnimalUnlocked_";

	private const string tamedAnimalRidingUnlockedKey = "tamedAnimalRidingUnlocked_";

	private const string craftItemUnlockKey = "craftItemUnlocked_";

	private const string gameOverCountKey = "gameOverCount";
	private const string allScoresKey = "allScores";
	private const string averageScoreKey = "averageScore";

	private const string bossDefeatKey = "bossDefeat_";

	private const string resetBossesKey = "resetBosses";

	private const string qualityKey = "QualityKey"; 
	#endregion
	
	/// <summary>
	/// Static guard for Initialize; it is never reset, so later calls do nothing.
	/// </summary>
	private static bool isInit=false;
	/// <summary>
	/// Runs its body once per process. It writes a default quality of kHigh only when no quality is
	/// stored yet, so a choice the player made earlier is kept.
	/// </summary>
	public static void Initialize()
	{
		if(!isInit)
		{
			isInit=true;
			if(!PlayerPrefs.HasKey(qualityKey))
			{
				PlayerPrefs.SetInt(qualityKey, (int)QualityLevel.kHigh);
				PlayerPrefs.Save();
			}
		}
	}
	
	public static string GetMyName()
	{
		return KTPlayerPrefs.GetString(myNameKey);
	}
	
	public static void SetMyName(string name)
	{
		// Rejects null, empty, and names made only of spaces; such a call leaves the stored name
		// unchanged.
		if(!string.IsNullOrEmpty(name) && name.Replace(" ", string.Empty).Length>0){
			KTPlayerPrefs.SetString(myNameKey, name);
		}
	}
	
	public static long GetMyLastScore()
	{
		// Stored as an int by UpdateScore and widened to long here.
		return KTPlayerPrefs.GetInt(myLastScoreKey);
	}
	
	public static bool IsMyNewHighestScore()
	{
		int val=KTPlayerPrefs.GetInt(isNewHighestScoreKey);
		return val==0 ? false: true;
	}
	
	public static long GetMyHighestScore()
	{
		return KTPlayerPrefs.GetInt(myHighestScoreKey);
	}

	public static long GetMyTotalKills()
	{
		return KTPlayerPrefs.GetLong(myTotalKillsKey);
	}
	
	public static long GetMyPoints()
	{
		return KTPlayerPrefs.GetLong(myTotalPointsKey);
	}
	
	public static void IncrementPoints(int points)
	{
		// The total is kept as a long, so it has room beyond int range; a negative argument lowers
		// it without the clamp DecrementPoints applies.
		long currentPts=GetMyPoints();
		currentPts+=points;
		KTPlayerPrefs.SetLong(myTotalPointsKey, currentPts);		
	}
	
	public static void DecrementPoints(int points)
	{
		long currentPts=GetMyPoints();
		currentPts-=points;
		// Clamps at zero: with 30 points, decrementing by 50 stores 0 rather than -20.
		if(currentPts<0)
			currentPts=0;
		KTPlayerPrefs.SetLong(myTotalPointsKey, currentPts);		
	}
	
	public static void PurchaseRemoveAds()
	{
		KTPlayerPrefs.SetInt(hasRemovedAdsKey, 1212);
	}

	public static long GetMyMagicItem(MagicType magicItemType)
	{
		// Concatenating an enum uses its member name, so each MagicType has its own key,
		// magicItem_ followed by that name.
		return KTPlayerPrefs.GetLong(magicItemKey+magicItemType);
	}
	
	public static void IncrementMyMagicItem(MagicType magicItemType, int valToAdd)
	{
		long currVal=GetMyMagicItem(magicItemType);
		currVal+=valToAdd;
		KTPlayerPrefs.SetLong(magicItemKey+magicItemType, currVal);
	}
	
	public static void DecrementMyMagicItem(MagicType magicItemType)
	{
		long currVal=GetMyMagicItem(magicItemType);
		currVal--;
		// Never goes below zero, so extra decrements on an empty stock change nothing.
		if(currVal<0)
			currVal=0;
		KTPlayerPrefs.SetLong(magicItemKey+magicItemType, currVal);
	}

	public static float GetUpgradeValue(UpgradeType upgradeType)
	{
		// Read directly from PlayerPrefs, defaulting to 0 when never upgraded.
		return PlayerPrefs.GetFloat(upgradeItemKey+upgradeType, 0f);
	}

	public static void IncrementUpgradeValue(UpgradeType upgradeType)
	{
		float currVal=GetUpgradeValue(upgradeType);
		// Steps of 0.1 from 0 reach about 0.9 after nine calls; the tenth lands near 1.0 and is
		// capped at 0.99, which every later call keeps.
		currVal+=.1f;
		if(currVal>.99f)
			currVal=.99f;
		PlayerPrefs.SetFloat(upgradeItemKey+upgradeType, currVal);
		// Writes preferences to disk now rather than waiting for Unity to save on quit.
		PlayerPrefs.Save();
	}
	
	public static bool IsCharacterPurchased(int index)
	{
		int val=KTPlayerPrefs.GetInt(purchasedCharacterKey+index);
		return val==0? false: true;
	}
	
	public static void PurchaseCharacter(int index)
	{
		KTPlayerPrefs.SetInt(purchasedCharacterKey+index, 12);
	}
	
	public static int GetMyCurrentCharacter()
	{
		return KTPlayerPrefs.GetInt(myCurrentCharacterKey);
	}
	
	public static void SetMyCurrentCharacter(int index)
	{
		KTPlayerPrefs.SetInt(myCurrentCharacterKey, index);
	}
	
	public static bool IsTatooPurchased(int tatooIndex, int characterIndex)
	{
		// Tattoos are tracked per character: character 2, tattoo 5 gives tatooPurchaseKey_2_5.
		string key= tatooPurchaseKey+"_"+characterIndex+"_"+tatooIndex;
		int val=KTPlayerPrefs.GetInt(key);
		return val==0? false: true;
	}
	
	public static void PurchaseTatoo(int tatooIndex, int characterIndex)
	{
		string key= tatooPurchaseKey+"_"+characterIndex+"_"+tatooIndex;
		KTPlayerPrefs.SetInt(key, 22);
	}
	
	public static int GetMyCurrentTatoo(int characterIndex)
	{		
		// Each character keeps its own selected tattoo under myCurrentTatoo_ plus the character
		// index.
		return KTPlayerPrefs.GetInt(myCurrentTatooKey+characterIndex);
	}
	
	public static void SetMyCurrentTatoo(int tatooIndex, int characterIndex)
	{
		KTPlayerPrefs.SetInt(myCurrentTatooKey+characterIndex, tatooIndex);
	}

	public static bool HasRemovedAds()
	{
		int val=KTPlayerPrefs.GetInt(hasRemovedAdsKey);
		return val==0? false: true;
	}
	
	/// <summary>
	/// Records one finished game: last score, new-highest flag, kill total, running score sum,
	/// average and game count, reading each old value before writing the new one.
	/// </summary>
	public static void UpdateScore(int score, int kills)
	{
		KTPlayerPrefs.SetInt(myLastScoreKey, score);
		// The high score is stored as an int, so the cast only narrows the long returned by the
		// getter.
		int highestScore= (int)GetMyHighestScore();	
		// Only a strictly higher score counts; tying the best clears the new-highest flag.
		if(score>highestScore)
		{
			KTPlayerPrefs.SetInt(myHighestScoreKey, score);
			KTPlayerPrefs.SetInt(isNewHighestScoreKey, 1);
		}
		else
		{
			KTPlayerPrefs.SetInt(isNewHighestScoreKey, 0);
		}
		KTPlayerPrefs.SetLong(myTotalKillsKey, GetMyTotalKills()+kills);
		
		int gameOverCount=KTPlayerPrefs.GetInt(gameOverCountKey);
		
		int avgScore=0;
		long allScores=KTPlayerPrefs.GetLong(allScoresKey);
		
		// With no earlier games the sum-based formula is skipped and the score itself is taken as
		// the average.
		if(gameOverCount==0)
		{
			avgScore=score;
		}
		else
		{
			// Integer division over all games including this one: a previous sum of 300 from 2
			// games plus 150 gives 450 / 3 = 150.
			avgScore=(int)((allScores+score)/(gameOverCount+1));
		}
		
		KTPlayerPrefs.SetLong(allScoresKey, (allScores+score));
		KTPlayerPrefs.SetInt(averageScoreKey, avgScore);
		// Incremented last so the average above divides by the old count plus one.
		gameOverCount++;
		KTPlayerPrefs.SetInt(gameOverCountKey, gameOverCount);
	}

	public static int GetAverageScore()
	{
		return KTPlayerPrefs.GetInt(averageScoreKey);
	}

	public static bool IsMagicItemUnlocked(MagicType magicType)
	{
		int val=KTPlayerPrefs.GetInt(magicItemUnlockedKey+magicType);
		return val==0? false: true;
	}
	
	public static void UnlockMagicItem(MagicType magicType)
	{
		KTPlayerPrefs.SetInt(magicItemUnlockedKey+magicType, 1212);
	}

	public static bool IsWeaponUnlocked()
	{
		int val=KTPlayerPrefs.GetInt(weaponUnlockKey);
		return val==0? false: true;
	}
	
	public static void UnlockWeapon()
	{
		KTPlayerPrefs.SetInt(weaponUnlockKey, 1212);
	}

	public static bool IsMateFound()
	{
		int val=KTPlayerPrefs.GetInt(mateFoundKey);
		return val==0? false: true;
	}
	
	public static void FoundMate()
	{
		KTPlayerPrefs.SetInt(mateFoundKey, 1212);
	}

	public static bool IsShelterUnlocked(int shelterNumber)
	{
		int val=KTPlayerPrefs.GetInt(shelterUnlockedKey+shelterNumber);
		return val==0? false: true;
	}
	
	public static void UnlockShelter(int shelterNumber)
	{
		KTPlayerPrefs.SetInt(shelterUnlockedKey+shelterNumber, 1212);
	}

	public static int GetMushrooms()
	{
		return KTPlayerPrefs.GetInt(mushroomCountKey);
	}
	
	public static void IncrementMushroomCount(int addCount=1)
	{
		KTPlayerPrefs.SetInt(mushroomCountKey, GetMushrooms()+addCount);
	}
	
	public static void DeductMushroom()
	{
		int count=GetMushrooms()-1;
		if(count<0)
			count=0;
		KTPlayerPrefs.SetInt(mushroomCountKey, count);
	}

	public static bool IsTamedAnimalUnlocked(int number)
	{
		int val=KTPlayerPrefs.GetInt(tamedAnimalUnlockedKey+number);
		return val==0? false: true;
	}
	
	public static void UnlockTamedAnimal(int number)
	{
		KTPlayerPrefs.SetInt(tamedAnimalUnlockedKey+number, 212);
	}

	public static bool IsTamedAnimalRidingUnlocked(int number)
	{
		int val=KTPlayerPrefs.GetInt(tamedAnimalRidingUnlockedKey+number);
		return val==0? false: true;
	}
	
	public static void UnlockTamedAnimalRiding(int number)
	{
		KTPlayerPrefs.SetInt(tamedAnimalRidingUnlockedKey+number, 212);
	}

	public static bool IsCraftItemUnlocked(CraftItemType itemType)
	{
		int val=KTPlayerPrefs.GetInt(craftItemUnlockKey+itemType);
		return val==0? false: true;
	}
	
	public static void UnlockCraftItem(CraftItemType itemType)
	{
		KTPlayerPrefs.SetInt(craftItemUnlockKey+itemType, 12);
	}

	public static bool IsBossDefeated(BossType bossType, bool isSuperBoss)
	{
		// The key joins the boss name and the bool's text, so normal and super versions of a boss
		// are tracked apart, as bossDefeat_ plus name plus _True or _False.
		int val=KTPlayerPrefs.GetInt(bossDefeatKey+bossType+"_"+isSuperBoss);
		return val==0? false: true;
	}
	
	public static void DefeatBoss(BossType bossType, bool isSuperBoss)
	{
		KTPlayerPrefs.SetInt(bossDefeatKey+bossType+"_"+isSuperBoss, 1212);
	}
	
	public static void ResetBoss(BossType bossType, bool isSuperBoss)
	{
		// Writing 0 makes IsBossDefeated read false again for this boss and variant.
		KTPlayerPrefs.SetInt(bossDefeatKey+bossType+"_"+isSuperBoss, 0);
	}

	/// <summary>
	/// A stored toggle: ActivateResetBosses sets it, DeactivateResetBosses clears it, and it stays
	/// until one of them runs again.
	/// </summary>
	public static bool CanResetBosses()
	{
		int val=KTPlayerPrefs.GetInt(resetBossesKey);
		return val==0? false: true;
	}
	
	public static void ActivateResetBosses()
	{
		KTPlayerPrefs.SetInt(resetBossesKey, 1212);
	}
	
	public static void DeactivateResetBosses()
	{
		KTPlayerPrefs.SetInt(resetBossesKey, 0);
	}

	public static void SetCurrentQuality(QualityLevel quality)
	{
		// Bypasses KTPlayerPrefs and saves at once, in the same storage Initialize seeded.
		PlayerPrefs.SetInt(qualityKey, (int)quality);
		PlayerPrefs.Save();
	}
	
	public static QualityLevel GetCurrentQuality()
	{
		// PlayerPrefs returns 0 for a missing key, so before Initialize runs this reads as kLow,
		// not the default kHigh.
		return (QualityLevel)PlayerPrefs.GetInt(qualityKey);
	}
}
