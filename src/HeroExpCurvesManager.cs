/*
 * Holds per-level experience caps and level-up costs for three experience curves and answers level
 * and progress queries from them. Start waits each frame until initialization reaches OnlineReady,
 * then copies each level's six values from the client data model into lists indexed by level minus
 * one. Until then the lists are null, so the cap and cost lookups return -1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroExpCurvesManager : Singleton<HeroExpCurvesManager>
{
	private List<int> slowLevelCapList;

	private List<int> normalLevelCapList;

	private List<int> fastLevelCapList;

	private List<int> slowLevelUpList;

	private List<int> normalLevelUpList;

	private List<int> fastLevelUpList;

	private IEnumerator Start()
	{
		while (Singleton<InitializationManager>.instance.CurrentState != InitializationManager.State.OnlineReady)
		{
			yield return null;
		}
		int levelsAmount = ClientDataModel.current.levelsDM.Count;
		// Zero-filled lists of full length let levels be written by index in any order; level
		// numbers are expected to run from 1 to the level count.
		this.slowLevelCapList = new List<int>(new int[levelsAmount]);
		this.normalLevelCapList = new List<int>(new int[levelsAmount]);
		this.fastLevelCapList = new List<int>(new int[levelsAmount]);
		this.slowLevelUpList = new List<int>(new int[levelsAmount]);
		this.normalLevelUpList = new List<int>(new int[levelsAmount]);
		this.fastLevelUpList = new List<int>(new int[levelsAmount]);
		foreach (LevelDM levelDM in ClientDataModel.current.levelsDM.Values)
		{
			this.slowLevelCapList[levelDM.level - 1] = levelDM.slowLevelCap;
			this.normalLevelCapList[levelDM.level - 1] = levelDM.normalLevelCap;
			this.fastLevelCapList[levelDM.level - 1] = levelDM.fastLevelCap;
			this.slowLevelUpList[levelDM.level - 1] = levelDM.slowLevelUpCost;
			this.normalLevelUpList[levelDM.level - 1] = levelDM.normalLevelUpCost;
			this.fastLevelUpList[levelDM.level - 1] = levelDM.fastLevelUpCost;
		}
		yield break;
	}

	/// <summary>
	/// The default branch logs and returns null for any value other than SLOW, NORMAL and FAST.
	/// </summary>
	public List<int> GetLevelCapList(CharacterExpCurve curveType)
	{
		List<int> result = null;
		switch (curveType)
		{
		case CharacterExpCurve.SLOW:
			return this.slowLevelCapList;
		case CharacterExpCurve.NORMAL:
			return this.normalLevelCapList;
		case CharacterExpCurve.FAST:
			return this.fastLevelCapList;
		default:
			Log.Error("Invalid experience curve type!", new object[0]);
			return result;
		}
	}

	public List<int> GetLevelUpList(CharacterExpCurve curveType)
	{
		List<int> result = null;
		switch (curveType)
		{
		case CharacterExpCurve.SLOW:
			return this.slowLevelUpList;
		case CharacterExpCurve.NORMAL:
			return this.normalLevelUpList;
		case CharacterExpCurve.FAST:
			return this.fastLevelUpList;
		default:
			Log.Error("Invalid experience curve type!", new object[0]);
			return result;
		}
	}

	/// <summary>
	/// Finds the index i where caps[i] &lt;= number &lt; caps[i+1], or the last index once number
	/// reaches the last cap, with the step halving and rounding up each pass. This needs ascending
	/// caps and at least 2 entries. It returns -1 when number is below the first cap or when the
	/// curve is missing.
	/// </summary>
	public int ExpRangeBinarySearch(CharacterExpCurve curveType, int number)
	{
		List<int> levelCapList = this.GetLevelCapList(curveType);
		if (levelCapList != null)
		{
			// Trace with caps [0,100,250,450] and number 300: index starts at 2 with step 1.
			// caps[2]=250 is not above 300 and caps[1]=100 is below it, so index moves to 3. Then
			// caps[3]=450 is above 300 and caps[2]=250 is at most 300, so it returns 2.
			int index = levelCapList.Count / 2;
			int step = index / 2 + index % 2;
			while (step != 0)
			{
				if (levelCapList[index] > number)
				{
					if (levelCapList[index - 1] <= number)
					{
						return index - 1;
					}
					if (index == 1)
					{
						return -1;
					}
					index = Mathf.Max(index - step, 1);
				}
				else if (levelCapList[index - 1] < number)
				{
					if (levelCapList[index] >= number || index == levelCapList.Count - 1)
					{
						return index;
					}
					index = Mathf.Min(index + step, levelCapList.Count - 1);
				}
				step = step / 2 + step % 2;
			}
		}
		return -1;
	}

	/// <summary>
	/// Fraction of the way from the current level's cap to the next one: caps [0,100,250] with exp
	/// 175 at index 1 give (175-100)/(250-100) = 0.5. The last level always reports 1.
	/// </summary>
	public float ExpRangePercentage(CharacterExpCurve curveType, int exp, int currentLevelIndex)
	{
		List<int> levelCapList = this.GetLevelCapList(curveType);
		if (levelCapList != null)
		{
			if (currentLevelIndex == levelCapList.Count - 1)
			{
				return 1f;
			}
			return (float)(exp - levelCapList[currentLevelIndex]) / (float)(levelCapList[currentLevelIndex + 1] - levelCapList[currentLevelIndex]);
		}
		return -1f;
	}

	/// <summary>
	/// cDef.level is 1-based, so level - 1 converts it to the list index.
	/// </summary>
	public float ExpRangePercentage(CharacterDefinition cDef)
	{
		return this.ExpRangePercentage(cDef.characterDM.characterExpCurve, cDef.exp, cDef.level - 1);
	}

	public int GetExpPointsRequiredForNextLevel(CharacterDefinition cDef)
	{
		return this.GetExpPointsRequiredForNextLevel(cDef.characterDM.characterExpCurve, cDef.level - 1);
	}

	/// <summary>
	/// currentLevel is passed through as the 0-based index; when no next cap exists, the -1 result
	/// is still reduced by exp, so exp 40 gives -41.
	/// </summary>
	public int GetExpPointsToNextLevel(CharacterExpCurve curveType, int exp, int currentLevel)
	{
		return this.GetExpPointsRequiredForNextLevel(curveType, currentLevel) - exp;
	}

	/// <summary>
	/// currentLevel is the 0-based level index (level - 1), so currentLevel+1 reads the next
	/// level's cap. It returns -1 when that index is past the end.
	/// </summary>
	public int GetExpPointsRequiredForNextLevel(CharacterExpCurve curveType, int currentLevel)
	{
		List<int> levelCapList = this.GetLevelCapList(curveType);
		if (levelCapList != null && levelCapList.Count > currentLevel + 1)
		{
			return levelCapList[currentLevel + 1];
		}
		return -1;
	}

	/// <summary>
	/// Reads the cost list at currentLevel + 1, which is the next level's entry under the same
	/// 0-based indexing, and returns -1 past the end.
	/// </summary>
	public int GetLevelUpCostForNextLevel(CharacterExpCurve curveType, int currentLevel)
	{
		List<int> levelUpList = this.GetLevelUpList(curveType);
		if (levelUpList != null && levelUpList.Count > currentLevel + 1)
		{
			return levelUpList[currentLevel + 1];
		}
		return -1;
	}
}
