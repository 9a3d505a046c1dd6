/*
 * Describes how a task recurs. Frequency names the pattern, a sub-object per pattern holds its
 * interval and days, and StartStopSettings holds how far ahead to start and distribute and when
 * repetition ends. Frequency and the two enums in StartStopSettings each pair an int that goes to
 * JSON with a JSON-ignored enum. They convert through ConvertToEnum one way and a plain (int) cast
 * the other. NextDueDate and NextProcessingDate never reach JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Extensions;

namespace ZennoVex.Services.App.Models.Tasks
{
	public class RecurringSettings
	{
		private int _frequencyInt;
		[JsonProperty(PropertyName = "Frequency")]
		public int FrequencyInt
		{
			get => _frequencyInt;
			set
			{
				_frequencyInt = value;
				// Setting FrequencyInt converts and calls the Frequency setter, which casts back
				// and overwrites _frequencyInt. A number with no matching enum value therefore
				// ends up as whatever ConvertToEnum returned.
				Frequency = _frequencyInt.ConvertToEnum<RecurringFrequencies>();
			}
		}

        /// <summary>
        /// A fresh instance reads Daily here while FrequencyInt reads 0 until a setter runs. The
        /// two agree only if Daily's value is 0 or after a set.
        /// </summary>
        private RecurringFrequencies _frequency = RecurringFrequencies.Daily;

        /// <summary>
        /// Ignored by JSON, so only the int under Frequency travels.
        /// </summary>
        [JsonIgnore]
        public RecurringFrequencies Frequency
        {
            get => _frequency;
			set
			{
				_frequency = value;
				_frequencyInt = (int)_frequency;
			}
		}

		[JsonProperty(PropertyName = "Daily")]
		public RecurringDailySettings Daily { get; set; }

		[JsonProperty(PropertyName = "Weekly")]
		public RecurringWeeklySettings Weekly { get; set; }

		[JsonProperty(PropertyName = "Monthly")]
		public RecurringMonthlySettings Monthly { get; set; }

		[JsonProperty(PropertyName = "Yearly")]
		public RecurringYearlySettings Yearly { get; set; }

		[JsonProperty(PropertyName = "Planning")]
		public RecurringPlanningSettings Planning { get; set; }

		/// <summary>
		/// Created with the instance so it is non-null by default, but a JSON null under
		/// StartStopSettings replaces it with null.
		/// </summary>
		[JsonProperty(PropertyName = "StartStopSettings")]
		public StartStopSettings StartStopSettings { get; set; } = new StartStopSettings();

		#region Extra Properties

		[JsonIgnore]
		public DateTime? NextDueDate { get; set; }

		[JsonIgnore]
		public DateTime? NextProcessingDate { get; set; }

        #endregion
    }

	public class RecurringDailySettings
	{
		[JsonProperty(PropertyName = "Every")]
		public int Every { get; set; }
	}

	public class RecurringWeeklySettings
	{
		[JsonProperty(PropertyName = "Every")]
		public int Every { get; set; }

		/// <summary>
		/// Starts empty; Newtonsoft's default object creation handling reuses this list and appends
		/// deserialized items to it.
		/// </summary>
		[JsonProperty(PropertyName = "On")]
		public List<int> On { get; set; } = new List<int>();
	}

	public class RecurringMonthlySettings
	{
		[JsonProperty(PropertyName = "Every")]
		public int Every { get; set; }

		[JsonProperty(PropertyName = "On")]
		public List<RecurringMonthlyRepeatSettings> On { get; set; } = new List<RecurringMonthlyRepeatSettings>();
	}

	public class RecurringMonthlyRepeatSettings
	{
		[JsonProperty(PropertyName = "MonthDay")]
		public int MonthDay { get; set; }

		/// <summary>
		/// Nullable, so a missing WeekDay stays null while MonthDay defaults to 0.
		/// </summary>
		[JsonProperty(PropertyName = "WeekDay")]
		public int? WeekDay { get; set; }
	}

	public class RecurringYearlySettings
	{
		[JsonProperty(PropertyName = "Every")]
		public int Every { get; set; }

		[JsonProperty(PropertyName = "On")]
		public List<RecurringYearlyRepeatSettings> On { get; set; } = new List<RecurringYearlyRepeatSettings>();
	}

	public class RecurringYearlyRepeatSettings
	{
		[JsonProperty(PropertyName = "Month")]
		public int Month { get; set; }

		[JsonProperty(PropertyName = "MonthDay")]
		public int MonthDay { get; set; }

		[JsonProperty(PropertyName = "WeekDay")]
		public int? WeekDay { get; set; }
	}

	public class StartStopSettings
	{
		[JsonProperty(PropertyName = "StartBeforeDueDateDays")]
		public int StartBeforeDueDateDays { get; set; }

		/// <summary>
		/// The property is named DistributionBeforeDays but travels under the JSON key
		/// DistributionType, so renaming the key changes the wire format.
		/// </summary>
		[JsonProperty(PropertyName = "DistributionType")]
		public int DistributionBeforeDays { get; set; }

		#region Enum as ints

		private int _distributionDateFrequencyInt;
		[JsonProperty(PropertyName = "DistributionDateFrequency")]
		public int DistributionDateFrequencyInt
		{
			get => _distributionDateFrequencyInt;
			set
			{
				_distributionDateFrequencyInt = value;
				DistributionDateFrequency = _distributionDateFrequencyInt.ConvertToEnum<RecurringFrequencies>();
			}
		}

		/// <summary>
		/// Same Daily default over a zero int backing as Frequency above.
		/// </summary>
		private RecurringFrequencies _distributionDateFrequency = RecurringFrequencies.Daily;

		[JsonIgnore]
		public RecurringFrequencies DistributionDateFrequency
		{
			get => _distributionDateFrequency;
			set
			{
				_distributionDateFrequency = value;
				_distributionDateFrequencyInt = (int)_distributionDateFrequency;
			}
		}

		[JsonProperty(PropertyName = "DistributionDateBeforeDate")]
		public int DistributionDateBeforeDate { get; set; }

		private int _stopInt;
		[JsonProperty(PropertyName = "Stop")]
		public int StopInt
		{
			get => _stopInt;
			set
			{
				_stopInt = value;
				Stop = _stopInt.ConvertToEnum<StopDistribution>();
			}
		}

		/// <summary>
		/// Defaults to Never, while _stopInt starts at 0 until a setter runs.
		/// </summary>
		private StopDistribution _stop = StopDistribution.Never;

		[JsonIgnore]
		public StopDistribution Stop
		{
			get => _stop;
			set
			{
				_stop = value;
				_stopInt = (int)_stop;
			}
		}

		#endregion

		/// <summary>
		/// Nullable like OnDate below, so each stays null when not given.
		/// </summary>
		[JsonProperty(PropertyName = "AfterTimes")]
		public int? AfterTimes { get; set; }

		[JsonProperty(PropertyName = "OnDateShared")]
		public DateTime? OnDateShared { get; set; }

		[JsonProperty(PropertyName = "OnDate")]
		public DateTime? OnDate { get; set; }
	}

	public class RecurringPlanningSettings
	{
		/// <summary>
		/// Predicted amount of scheduled distributions.
		/// For information purpose only, no reasons to store.
		/// </summary>
		/// 
		[JsonProperty(PropertyName = "ScheduleDistributionNumber")]
		public int ScheduleDistributionNumber { get; set; }
	}
}
