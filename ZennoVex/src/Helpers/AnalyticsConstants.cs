namespace ZennoVex.Helpers
{
    /// <summary>
    /// Class holding constant string values to use in our analytics stream
    /// </summary>
    public class AnalyticsConstants
    {
        /// <summary>
        /// Referring to logging on every request through this ZennoVex.
        /// </summary>
        public const string RequestFinished = "request_finished";
        /// <summary>
        /// Refers to logging a " Sync was finished".
        /// </summary>
        public const string UpdateDataFinished = "update_data_finished";
        /// <summary>
        /// Used as a key for analytical measurements. 
        /// We handle RequestFinished event and decide what to do with following parameters.
        /// </summary>
        public const string Time = "time";
        /// <summary>
        /// Used for the analytics event that sends the name of the event
        /// </summary>
        public const string Name = "name";
        /// <summary>
        /// The description of the analytics event
        /// </summary>
        public const string Status = "status";

        /// <summary>
        /// Used as to send analytics about opened screens
        /// </summary>
        public const string ScreenOpened = "screen_opened";

        /// <summary>
        /// Used to send the Analytics hostname as a property
        /// </summary>
        public static string Hostname = "Hostname";
    }
}
