/*
 * Holds the JSON shape of an export progress report. ExportPercentageDto wraps one
 * ExportPercentData together with an untyped additional value, and
 * ExportModule.GetPercentOfCompletion reads its Data.
 */
using System;
using Newtonsoft.Json;

namespace ZennoVex.Modules.ExportModule.Models
{
    public class ExportPercentData
    {
        /// <summary>
        /// Every parameter is optional, so new ExportPercentData() gives null strings, zero
        /// progress and status, and IsDone false.
        /// </summary>
        public ExportPercentData(string guid = null, string displayName = null, string fileName = null, int progressPercent = 0,
            bool isDone = false, int status = 0, string message = null)
        {
            Guid = guid;
            DisplayName = displayName;
            FileName = fileName;
            ProgressPercent = progressPercent;
            IsDone = isDone;
            Status = status;
            Message = message;
        }

        [JsonProperty(PropertyName = "guid")]
        public string Guid { get; set; }

        [JsonProperty(PropertyName = "displayName")]
        public string DisplayName { get; set; }

        [JsonProperty(PropertyName = "fileName")]
        public string FileName { get; set; }

        [JsonProperty(PropertyName = "progressPercent")]
        public int ProgressPercent { get; set; }

        /// <summary>
        /// The setter is private, so outside this class IsDone can be given a value only through
        /// the constructor.
        /// </summary>
        [JsonProperty(PropertyName = "isDone")]
        public bool IsDone { get; private set; }

        [JsonProperty(PropertyName = "status")]
        public int Status { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    public class ExportPercentageDto
    {
        public ExportPercentageDto(ExportPercentData data = null, object additional = null)
        {
            Data = data;
            Additional = additional;
        }

        [JsonProperty(PropertyName = "data")]
        public ExportPercentData Data { get; set; }

        /// <summary>
        /// Typed as object, so callers must check its runtime type before using it.
        /// </summary>
        [JsonProperty(PropertyName = "additional")]
        public object Additional { get; set; }
    }
}
