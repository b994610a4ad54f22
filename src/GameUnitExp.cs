/*
 * Holds the experience tables and turns an experience total into a level, the progress within it,
 * or a level's threshold. Tables are built lazily by Init on the first GetLevelByExp call.
 */
using UnityEngine;


	public class GameUnitExp
	{
		public const int DEFAULT_COIN_BY_LEVEL = 10;
		
		#region Exp
		
		/// <summary>
		/// Coins granted on reaching each level, indexed by the new level; GameUnitInfo reads it on
		/// level-up.
		/// </summary>
		public static int[] ExperienceStep = new int[]
		{ 0, 0, 200, 200, 100, 100, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30};
		
		#region private vars
		
		/// <summary>
		/// One array of cumulative thresholds per ExpTableType, indexed by the enum's integer
		/// value. Entry i is the total experience at which level i begins.
		/// </summary>
		private static int[][] ExpConsumptionOnLevel;
		/// <summary>
		/// The last threshold of each table, which is also the cap on stored experience.
		/// </summary>
		public static int[]     MaxExpOnTable;
		private static bool     IsLocalInit = false;
		
		#endregion
		
		#region public
		
		public static void Init()
		{
	    ExpConsumptionOnLevel  = new int[2][];
	    ExpConsumptionOnLevel[0] = new int[16];
	    ExpConsumptionOnLevel[0][0] = 0;
	    ExpConsumptionOnLevel[0][1] = 100;
	    ExpConsumptionOnLevel[0][2] = 300;
			ExpConsumptionOnLevel[0][3] = 600;
			ExpConsumptionOnLevel[0][4] = 1000;
			ExpConsumptionOnLevel[0][5] = 1500;
			ExpConsumptionOnLevel[0][6] = 2100;
			ExpConsumptionOnLevel[0][7] = 2800;
			ExpConsumptionOnLevel[0][8] = 4200;
			ExpConsumptionOnLevel[0][9] = 6300;
			ExpConsumptionOnLevel[0][10] = 9200;
			ExpConsumptionOnLevel[0][11] = 12900;
			ExpConsumptionOnLevel[0][12] = 17400;
			ExpConsumptionOnLevel[0][13] = 22800;
			ExpConsumptionOnLevel[0][14] = 29000;
			ExpConsumptionOnLevel[0][15] = 36000;

	    ExpConsumptionOnLevel[1] = new int[4];
	    ExpConsumptionOnLevel[1][0] = 0;
	    ExpConsumptionOnLevel[1][1] = 100;
	    ExpConsumptionOnLevel[1][2] = 300;
	    ExpConsumptionOnLevel[1][3] = 600;
	
			
	    MaxExpOnTable = new int[ExpConsumptionOnLevel.Length];
	    for(int i = 0; i < ExpConsumptionOnLevel.Length; ++i)
	    {
	      MaxExpOnTable[i] = ExpConsumptionOnLevel[i][ExpConsumptionOnLevel[i].Length - 1];
	    }
	    
			IsLocalInit = true;
		}
		
		#endregion

		#region static get

		public static int GetLevelByExp(int currExp, ExpTableType expTableType)
		{
			if (!IsLocalInit)
				Init();

			// Clamped to the table's range, so anything at or above 36000 on the first table gives
			// level 15.
			currExp = Mathf.Clamp(currExp, 0, MaxExpOnTable[(int)expTableType]);

	    int maxLevel = ExpConsumptionOnLevel[(int)expTableType].Length - 1;
		    
				// Scans from the top level down and returns the first threshold not above the
				// total. For example, 450 passes 600 and stops at 300, giving level 2.
				for (int i = maxLevel; i > 0; i --)
				{
					if (currExp >= ExpConsumptionOnLevel[(int)expTableType] [i])
						return i;
				}
		    
				return 0;
		}

		/// <summary>
		/// Get level progress
		/// </summary>
		public static float GetProgressToNextLevel(int _exp, ExpTableType _expTableType)
		{
			int currLevel = GetLevelByExp(_exp, _expTableType);
			int nextLevel = currLevel + 1;
	    
			// At the top level there is no next threshold, so progress reads 0.
			if (nextLevel >= ExpConsumptionOnLevel[(int) _expTableType].Length)
				return 0f;
	    
			float currLevelExp = _exp - ExpConsumptionOnLevel[(int)_expTableType] [currLevel];
			float needToNextLevel = ExpConsumptionOnLevel[(int)_expTableType] [nextLevel] -
						ExpConsumptionOnLevel[(int)_expTableType] [currLevel];
	    
			// For 450 on the first table: level 2 runs from 300 to 600, so the result is
			// (450-300)/(600-300) = 0.5.
			return currLevelExp / needToNextLevel;
		}
	
	    
		/// <summary>
		/// Get exp on current level
		/// </summary>
		public static int GetExpOnCurrentLevel(int _exp, ExpTableType _expTableType)
		{
			int currLevel = GetLevelByExp(_exp, _expTableType);
			// For 450 on the first table this is 450 - 300 = 150.
			int expOnCurrentLevel = _exp - ExpConsumptionOnLevel[(int) _expTableType][currLevel];
	    
			return expOnCurrentLevel;
		}

		/// <summary>
		/// Requires Init to have run, since it does not call it itself. A level past the table
		/// returns the top threshold.
		/// </summary>
		public static int GetExpForLevel(int _level, ExpTableType _typeExpBar)
		{
			if (_level >= ExpConsumptionOnLevel[(int) _typeExpBar].Length)
			{
				return ExpConsumptionOnLevel[(int) _typeExpBar][ExpConsumptionOnLevel[(int) _typeExpBar].Length - 1];
			}

			return ExpConsumptionOnLevel[(int) _typeExpBar][_level];
		}
		
		#endregion
		#endregion
	}
