/*
 * Organization switches for each mobile module.
 */
namespace ZennoVex.Services.App.Models.UserProfile
{
    public class MobileModulesSettings
    {
        public bool IsTicketsOn { get; set; }
        public bool Feedback { get; set; }
        /// <summary>
        /// AppSettings checks IsTaskOn, IsQuickWalksTasksOn, IsStoreVisitOn, IsCalendarOn and
        /// IsKnowledgeBaseOn. A false flag sends a start module for that area back to Dashboard.
        /// </summary>
        public bool IsTaskOn { get; set; }
        public bool IsLearnOn { get; set; }
        public bool IsKnowledgeBaseOn { get; set; }
        public bool IsNewsOn { get; set; }        
        public bool IsCalendarOn { get; set; }
        public bool Distributed { get; set; }
        public bool Directory { get; set; }
        public bool CustomForms { get; set; }        
        public bool Budgeting { get; set; }        
        public bool Reporting { get; set; }
        public bool VariableEstimation { get; set; }
        public bool RecurringTasks { get; set; }        
        public bool IsQuickWalksTasksOn { get; set; }      
        public bool TaskValidation { get; set; }
        public bool IsStoreVisitOn { get; set; }
        public bool TaskViews { get; set; }
        public bool IsUseByDateOn { get; set; }
    }
}
