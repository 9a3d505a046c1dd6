/*
 * Describes a quick walk without JSON attributes, so key names follow the serializer settings.
 * Status is the QuickWalkStatus enum rather than a number, and tasks are QuickTaskDto2 items.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Models.QuickWalks;

namespace ZennoVex.Services.Api.Models.QuickWalks
{
    public class QuickWalkDto2
    {
        public long Id { get; set; }
        public DateTime? CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public DateTime? SubmittedOn { get; set; }
        public string Title { get; set; }

        public QuickWalkStatus Status { get; set; }
        public UserDto Creator { get; set; }
        public LocationDto Location { get; set;}
        /// <summary>
        /// Maps action names to whether each is allowed; a key missing from the dictionary gives no
        /// answer either way.
        /// </summary>
        public Dictionary<string, bool> AllowedActions { get; set; }

        public List<QuickTaskDto2> QuickTasks { get; set; }
        public bool ReadyToSubmit { get; set; }
        public double? PercentComplete { get; set; }
    }
}
