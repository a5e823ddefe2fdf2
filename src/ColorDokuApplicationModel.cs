/*
 * Holds static puzzle level data and the current selection. The static constructor loads a JSON
 * text asset from Resources into groups and selects the first level of the first group, so at
 * least one group with one level is required. The navigation methods move Currlevel and CurrGroup
 * through that list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public  class ColorDokuApplicationModel
    {
		static ColorDokuApplicationModel()
        {
			DateTime loadStart = DateTime.Now;
			var levelsJson = Resources.Load<TextAsset>("colordoku/caidu");
			groups = JsonConvert.DeserializeObject<List<Group>>(levelsJson.text);
			CurrGroup = groups[0];
			Currlevel = CurrGroup.levels[0];
			Debug.Log((DateTime.Now - loadStart).TotalSeconds);
        }
		public static int SolvesCount
        {
			get
            {
				// Stored in PlayerPrefs; negative values are saved as 0.
				return PlayerPrefs.GetInt(string.Empty,0);
            }

			set
            {
				if (value < 0) value = 0;
				PlayerPrefs.SetInt(string.Empty, value);
            }
        }
		public static float currLevelPlayTime;
		public static Level Currlevel;
		public static List<Group> groups;
		public static Group CurrGroup;
		/// <summary>
		/// Steps forward within the group, and from the last level moves to the first level of the
		/// next group. For example, at index 2 of a 3-level group it jumps to the next group. At
		/// the last level of the last group, or when Currlevel is missing from a non-empty
		/// CurrGroup, it returns false and changes nothing.
		/// </summary>
		public static bool nextLevel()
		{
			int index = CurrGroup.levels.IndexOf(Currlevel);
			if (index != -1 && index < CurrGroup.levels.Count - 1)
			{
				Currlevel = CurrGroup.levels[index + 1];
				return true;
			}
			else if(index >= CurrGroup.levels.Count - 1)
			{
				var GroupIndex = groups.IndexOf(CurrGroup);
				if (GroupIndex != -1 && GroupIndex < groups.Count - 1)
				{
					CurrGroup = groups[GroupIndex + 1];
					Currlevel = CurrGroup.levels[0];
					return true;
				}


			}
			return false;
		}
		
		/// <summary>
		/// True when the category matches and levelId equals the group's level count, for example
		/// levelId 20 in a 20-level group.
		/// </summary>
		public static bool isFinishedCurrModel(string modelname)
		{
			return modelname == CurrGroup.category && Currlevel.levelId == CurrGroup.levels.Count;
		}
		/// <summary>
		/// Unlike nextLevel, this never crosses back into the previous group.
		/// </summary>
		public static bool previousLevel()
		{
			int index = CurrGroup.levels.IndexOf(Currlevel);
			if (index != -1 && index > 0)
			{
				Currlevel = CurrGroup.levels[index - 1];
				return true;
			}
			return false;
		}
		/// <summary>
		/// Does not check that level belongs to group, and always returns true.
		/// </summary>
		public static bool SetCurrentLevelAndGroup(Level level,Group group)
		{
			 
				Currlevel = level;
				CurrGroup = group;
				return true;

		}
    /// <summary>
    /// Sums the level counts of all groups.
    /// </summary>
    public static int getTotalLevels()
        {
			var levelNum = 0;
	
			foreach(var group in groups)
			{
				levelNum += group.levels.Count;
			}
			return levelNum;
        }

}
