/*
 * A product category as inspected within one inspection, with its inspector, counts and
 * completion. Status is kept in both string and enum form. StatusStr keeps the text as assigned,
 * while Status writes its enum name back.
 */
using ZennoVex.Extensions;
using System;

namespace ZennoVex.Services.App.Models.UseBy
{
    public class InspectedCategory : DeferrableEntity
    {
        public string InspectionId { get; set; }
        public string Name { get; set; }
        public string InspectedById { get; set; }
        public string InspectedByName { get; set; }
        public DateTime? InspectedDateTime { get; set; }
        public long ProductCount { get; set; }
        public double PercentCompleted { get; set; }
        public int AllCount { get; set; }
        public int CompletedCount { get; set; }

        string _statusStr;
        public string StatusStr
        {
            get => _statusStr;
            set
            {
                _statusStr = value;
                // The string is parsed with ConvertToEnum, and _statusStr stays exactly as
                // assigned rather than normalised.
                _status = _statusStr.ConvertToEnum<InspectedCategoryAction>();
            }
        }

        InspectedCategoryAction _status;
        public InspectedCategoryAction Status
        {
            get => _status;
            set
            {
                _status = value;
                _statusStr = value.ToString();
            }
        }
    }
}
