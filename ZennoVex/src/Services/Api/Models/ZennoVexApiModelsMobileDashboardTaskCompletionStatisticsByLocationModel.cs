/*
 * Task completion statistics for one location, as used by a mobile dashboard. It holds the counts,
 * percentages and an average. ReportingLocations nests further instances of the same type, so one
 * object can carry a whole tree of locations. Json.NET fills the counts through public setters and
 * the percentages through private setters. Code can also build a full instance with the long
 * constructor.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiModelsMobileDashboardTaskCompletionStatisticsByLocationModel
		{
			public ZennoVexApiModelsMobileDashboardTaskCompletionStatisticsByLocationModel(){}
        		/// <summary>
        		/// The only code path that sets the percentage and average properties, since their
        		/// setters are private. Each argument defaults to null.
        		/// </summary>
        		public ZennoVexApiModelsMobileDashboardTaskCompletionStatisticsByLocationModel(long? locationId = default (long? ), string locationName = null, int? totalTasksCount = default (int? ), int? completedCount = default (int? ), int? completedOnTimeCount = default (int? ), int? completedOverdueCount = default (int? ), int? overdueCount = default (int? ), int? naCount = default (int? ), double? percentCompletedOnTime = default (double? ), double? percentCompletedOverdue = default (double? ), double? percentCompleted = default (double? ), double? percentOverdue = default (double? ), double? averageTasksPerLocation = default (double? ), System.Collections.Generic.IList<ZennoVexApiModelsMobileDashboardTaskCompletionStatisticsByLocationModel> reportingLocations = null)
        		{
        		    LocationId = locationId;
        		    LocationName = locationName;
        		    TotalTasksCount = totalTasksCount;
        		    CompletedCount = completedCount;
        		    CompletedOnTimeCount = completedOnTimeCount;
        		    CompletedOverdueCount = completedOverdueCount;
        		    OverdueCount = overdueCount;
        		    NaCount = naCount;
        		    PercentCompletedOnTime = percentCompletedOnTime;
        		    PercentCompletedOverdue = percentCompletedOverdue;
        		    PercentCompleted = percentCompleted;
        		    PercentOverdue = percentOverdue;
        		    AverageTasksPerLocation = averageTasksPerLocation;
        		    ReportingLocations = reportingLocations;
        		}
        		
		[JsonProperty(PropertyName = "locationId")]
		public long? LocationId { get; set; }
		
		
		[JsonProperty(PropertyName = "locationName")]
		public string LocationName { get; set; }
		
		
		/// <summary>
		/// The counts below are stored as given; nothing in this class checks that the parts add up
		/// to TotalTasksCount.
		/// </summary>
		[JsonProperty(PropertyName = "totalTasksCount")]
		public int? TotalTasksCount { get; set; }
		
		
		[JsonProperty(PropertyName = "completedCount")]
		public int? CompletedCount { get; set; }
		
		
		[JsonProperty(PropertyName = "completedOnTimeCount")]
		public int? CompletedOnTimeCount { get; set; }
		
		
		[JsonProperty(PropertyName = "completedOverdueCount")]
		public int? CompletedOverdueCount { get; set; }
		
		
		[JsonProperty(PropertyName = "overdueCount")]
		public int? OverdueCount { get; set; }
		
		
		[JsonProperty(PropertyName = "naCount")]
		public int? NaCount { get; set; }
		
		
		/// <summary>
		/// This and the next four properties have private setters. They change only through the
		/// constructor or through Json.NET, which the JsonProperty attribute lets write them. They
		/// are carried values, not computed here from the counts.
		/// </summary>
		[JsonProperty(PropertyName = "percentCompletedOnTime")]
		public double? PercentCompletedOnTime { get; private set; }
		
		
		[JsonProperty(PropertyName = "percentCompletedOverdue")]
		public double? PercentCompletedOverdue { get; private set; }
		
		
		[JsonProperty(PropertyName = "percentCompleted")]
		public double? PercentCompleted { get; private set; }
		
		
		[JsonProperty(PropertyName = "percentOverdue")]
		public double? PercentOverdue { get; private set; }
		
		
		[JsonProperty(PropertyName = "averageTasksPerLocation")]
		public double? AverageTasksPerLocation { get; private set; }
		
		
		/// <summary>
		/// Child locations of the same type, each of which can nest further children. Null, not
		/// empty, when the JSON has no "reportingLocations".
		/// </summary>
		[JsonProperty(PropertyName = "reportingLocations")]
		public System.Collections.Generic.IList<ZennoVexApiModelsMobileDashboardTaskCompletionStatisticsByLocationModel> ReportingLocations { get; set; }
		
		}
}
