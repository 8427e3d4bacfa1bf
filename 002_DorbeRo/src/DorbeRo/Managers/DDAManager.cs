/*
 * Holds attempt totals, skill and fail-rate figures, coefficients, a level map and a calculated
 * level as plain settable properties. It copies them to and from a DDASaveDTO and zeroes them on
 * Reset; nothing in this class computes them.
 */
using System;
using System.Collections.Generic;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
	public class DDAManager : IDDAManager, ISavableManager
	{
		public int                          SumPlannedAttempts { get; set; }
		public int                          SumRealAttempts    { get; set; }
		public int                          SkillCoefficient   { get; set; }
		public float                        UserSkill          { get; set; }
		public float                        NewFailRate        { get; set; }
		public float                        KCoefficient       { get; set; }
		public Dictionary<int, DDALevelProgress> Levels             { get; set; }
		public int                          CalculatedLevel    { get; set; }

		/// <summary>
		/// Subscribe and unsubscribe are forwarded to _changeListener.
		/// </summary>
		public event Action OnChange { add => _changeListener.Add(value); remove => _changeListener.Remove(value); }

		#region Saves

		private readonly OneListener _changeListener = new OneListener();

		/// <summary>
		/// Levels goes into the DTO by reference, so later edits to the dictionary also show up in
		/// a DTO that has not been written yet.
		/// </summary>
		public object GetSaveDTO()
		{
			return new DDASaveDTO
			{
				SumRealAttempts    = SumRealAttempts,
				SumPlannedAttempts = SumPlannedAttempts,
				SkillCoefficient   = SkillCoefficient,
				UserSkill          = UserSkill,
				NewFailRate        = NewFailRate,
				KCoefficient       = KCoefficient,
				Levels             = Levels,
				CalculatedLevel    = CalculatedLevel
			};
		}

		/// <summary>
		/// Any object that isn't a DDASaveDTO, null included, triggers Reset; a loaded Levels value
		/// is used as-is and is null if the save held null.
		/// </summary>
		public void ApplySaveDTO(object save)
		{
			if (save is DDASaveDTO ddaSave)
			{
				SumRealAttempts    = ddaSave.SumRealAttempts;
				SumPlannedAttempts = ddaSave.SumPlannedAttempts;
				SkillCoefficient   = ddaSave.SkillCoefficient;
				UserSkill          = ddaSave.UserSkill;
				NewFailRate        = ddaSave.NewFailRate;
				KCoefficient       = ddaSave.KCoefficient;
				Levels             = ddaSave.Levels;
				CalculatedLevel    = ddaSave.CalculatedLevel;
			}
			else Reset();
		}

		#endregion

		/// <summary>
		/// Levels gets a new empty dictionary, so it is not null after Reset.
		/// </summary>
		public void Reset()
		{
			SumRealAttempts    = 0;
			SumPlannedAttempts = 0;
			SkillCoefficient   = 0;
			UserSkill          = 0;
			NewFailRate        = 0;
			KCoefficient       = 0;
			Levels             = new Dictionary<int, DDALevelProgress>();
			CalculatedLevel    = 0;
		}
	}
}
