/*
 * Gathers string constants in one static class, so callers write AppStringKeys.Name instead of
 * retyping the text. Most values equal their field names, but some differ: MobileInProgress holds
 * MobileProgress, and several Na names hold NA values. A search of string data must therefore use
 * the value, not the field name. Renaming a field is only a code rename, but editing a value
 * changes the string every caller passes on.
 */
namespace ZennoVex.Resources
{
    /// <summary>
    /// Being static, the class cannot be instantiated, and its members are reached only as
    /// AppStringKeys.MemberName.
    /// </summary>
    public static class AppStringKeys
    {
        /// <summary>
        /// MobileForceClosed and MobileForceClose differ only by a final d, so a caller must pick
        /// the exact string it needs.
        /// </summary>
        public const string MobileReopened = "MobileReopened";
        public const string MobileForceClosed = "MobileForceClosed";
        public const string MobileForceClose = "MobileForceClose";

        /// <summary>
        /// The value ends in uppercase NA while the field ends in Na; string equality in .NET is
        /// case-sensitive by default, so a comparison against MobileNa would not match.
        /// </summary>
        public const string MobileNa = "MobileNA";

        /// <summary>
        /// MobileNotComplete and MobileNotCompleted are distinct strings, as are MobileComplete and
        /// MobileCompleted below.
        /// </summary>
        public const string MobileNotComplete = "MobileNotComplete";
        public const string MobileNotCompleted = "MobileNotCompleted";
        public const string MobileClosed = "MobileClosed";
        public const string MobileComplete = "MobileComplete";
        public const string MobileOverdue = "MobileOverdue";
        public const string MobileOpen = "MobileOpen";
        public const string MobileCompleted = "MobileCompleted";
        /// <summary>
        /// These three carry a Filter prefix and are separate strings from MobileClosed and the
        /// other plain status keys.
        /// </summary>
        public const string MobileFilterClosed = "MobileFilterClosed";
        public const string MobileFilterDraft = "MobileFilterDraft";
        public const string MobileFilterSubmitted = "MobileFilterSubmitted";
        public const string MobileDistributed = "MobileDistributed";
        public const string MobileNone = "MobileNone";

        /// <summary>
        /// MobileTaskResolutionNa again holds a value ending in uppercase NA.
        /// </summary>
        public const string MobileTaskResolutionUnresolved = "MobileTaskResolutionUnresolved";
        public const string MobileTaskResolutionNa = "MobileTaskResolutionNA";
        public const string MobileTaskResolutionTerminated = "MobileTaskResolutionTerminated";

        /// <summary>
        /// MobileAll sits among the requirement-kind keys and is not tied to any of them.
        /// </summary>
        public const string MobileQualityRating = "MobileQualityRating";
        public const string MobileCustomForm = "MobileCustomForm";
        public const string MobileFileUpload = "MobileFileUpload";
        public const string MobileActualWorkEffort = "MobileActualWorkEffort";
        public const string MobileAll = "MobileAll";

        /// <summary>
        /// Six priority keys; five share the MobileTaskPriority prefix.
        /// </summary>
        public const string MobileTaskPriorityCritical = "MobileTaskPriorityCritical";
        /// <summary>
        /// MobileUrgent has no MobileTaskPriority prefix, so a key built as MobileTaskPriority plus
        /// a level name can never produce it.
        /// </summary>
        public const string MobileUrgent = "MobileUrgent";
        public const string MobileTaskPriorityHigh = "MobileTaskPriorityHigh";
        public const string MobileTaskPriorityMedium = "MobileTaskPriorityMedium";
        public const string MobileTaskPriorityNormal = "MobileTaskPriorityNormal";
        public const string MobileTaskPriorityLow = "MobileTaskPriorityLow";

        /// <summary>
        /// Relative ranges are declared in mixed order: 12 and 6 months, 30 and 90 days, the last
        /// year, 7 days back, then 7 and 30 days ahead, so source order is no guide to range
        /// length.
        /// </summary>
        public const string MobileLast12Months = "MobileLast12Months";
        public const string MobileLast6Months = "MobileLast6Months";
        public const string MobileLast30Days = "MobileLast30Days";
        public const string MobileLast90Days = "MobileLast90Days";
        public const string MobileLastYear = "MobileLastYear";
        public const string MobileLast7Days = "MobileLast7Days";
        public const string MobileNext7Days = "MobileNext7Days";
        public const string MobileNext30Days = "MobileNext30Days";
        /// <summary>
        /// MobileSelfVisit and MobilePrivateVisit are named like the isSelfVisit and isPrivateVisit
        /// arguments of SaveStoreVisitSchedule, but nothing here links them.
        /// </summary>
        public const string MobileScheduledDate = "MobileScheduledDate";
        public const string MobileVisitType = "MobileVisitType";
        public const string MobileScore = "MobileScore";
        public const string MobileSelfVisit = "MobileSelfVisit";
        public const string MobilePrivateVisit = "MobilePrivateVisit";

        /// <summary>
        /// MobileLocationTask and MobileIndividualTask differ from MobileIndividual and
        /// MobileRoleTask further down, and each is a separate string.
        /// </summary>
        public const string MobileLocation = "MobileLocation";
        public const string MobileLocationTask = "MobileLocationTask";
        public const string MobileIndividualTask = "MobileIndividualTask";

        /// <summary>
        /// MobileConductor and MobileReceiver match the wording of the store visit module's
        /// conductor and receiver parameters only by name.
        /// </summary>
        public const string MobileConductor = "MobileConductor";
        public const string MobileReceiver = "MobileReceiver";
        public const string MobileStatus = "MobileStatus";

        public const string MobileArchive = "MobileArchive";

        /// <summary>
        /// Quick walk keys are split across several groups; more appear further down, such as
        /// MobileQuickWalkClosed and MobileQuickWalkCreated.
        /// </summary>
        public const string MobileQuickWalkNotAvailable = "MobileQuickWalkNotAvailable";
        public const string MobileQuickWalkAlreadyClosed = "MobileQuickWalkAlreadyClosed";
        public const string MobileQuickWalkAlreadySubmitted = "MobileQuickWalkAlreadySubmitted";

        /// <summary>
        /// MobileStoreVisitCompleted is distinct from MobileStoreVisitAlreadyCompleted further
        /// down.
        /// </summary>
        public const string MobileStoreVisitNotAvailable = "MobileStoreVisitNotAvailable";
        public const string MobileStoreVisitCompleted = "MobileStoreVisitCompleted";

        /// <summary>
        /// MobilePermissionsLevelChanged and MobileNotConductorError share no prefix with the other
        /// error keys.
        /// </summary>
        public const string MobilePermissionsLevelChanged = "MobilePermissionsLevelChanged";
        public const string MobileNotConductorError = "MobileNotConductorError";

        /// <summary>
        /// MobileUnexpectedServerError and MobileUnexpectedError are two strings, so one error key
        /// cannot stand in for the other.
        /// </summary>
        public const string MobileUnexpectedServerError = "MobileUnexpectedServerError";
        public const string MobileUnexpectedError = "MobileUnexpectedError";
        public const string MobileEntityNoLongerAvailable = "MobileEntityNoLongerAvailable";
        public const string MobileScheduled = "MobileScheduled";
        /// <summary>
        /// This value drops the In from the field name and reads MobileProgress, so a search for
        /// MobileInProgress in string data finds nothing.
        /// </summary>
        public const string MobileInProgress = "MobileProgress";
        public const string MobileQueued = "MobileQueued";

        /// <summary>
        /// The Already keys are separate strings from the plain event keys below, such as
        /// MobileTaskReopened and MobileTaskCompleted.
        /// </summary>
        public const string MobileTaskAlreadyReopened = "MobileTaskAlreadyReopened";
        public const string MobileTaskAlreadyCompleted = "MobileTaskAlreadyCompleted";
        public const string MobileTaskAlreadyForceClosed = "MobileTaskAlreadyForceClosed";
        public const string MobileTaskForceClosed = "MobileTaskForceClosed";
        public const string MobileParentTaskForceClosed = "MobileParentTaskForceClosed";
        public const string MobileQuickWalkClosed = "MobileQuickWalkClosed";
        /// <summary>
        /// The value ends in uppercase NA, unlike MobileTaskMarkedNa further down, whose value ends
        /// in As plus Na.
        /// </summary>
        public const string MobileTaskAlreadyMarkedAsNa = "MobileTaskAlreadyMarkedAsNA";
        public const string MobileParentTaskCompleted = "MobileParentTaskCompleted";
        public const string MobileThisSubtaskHasFutureStartDate = "MobileThisSubtaskHasFutureStartDate";
        public const string MobileCantCompleteBeforeStart = "MobileCantCompleteBeforeStart";
        public const string MobileTaskShouldBeAssignedBeforeCompletion = "MobileTaskShouldBeAssignedBeforeCompletion";

        /// <summary>
        /// MobileNew, MobileResolved and the open-ticket view keys form one block; MobileTitle and
        /// MobilePriority are separate from the MobileSortFilter keys.
        /// </summary>
        public const string MobileNew = "MobileNew";
        public const string MobileResolved = "MobileResolved";
        public const string MobileMyOpenTickets = "MobileMyOpenTickets";
        public const string MobileUnassigned = "MobileUnassigned";
        public const string MobileAllOpen = "MobileAllOpen";
        public const string MobileWaiting = "MobileWaiting";
        /// <summary>
        /// MobileDueDate is a different string from MobileSortFilterDueDate below.
        /// </summary>
        public const string MobileDueDate = "MobileDueDate";
        public const string MobileTitle = "MobileTitle";
        public const string MobilePriority = "MobilePriority";
        public const string MobileLastAction = "MobileLastAction";

        /// <summary>
        /// MobilePleaseFinishAllRequiredQuestions and MobileRequiredQuestionIsNotComplete are
        /// separate from MobileNotAnsweredAllRequiredQuestions and its ForTicket variant below.
        /// </summary>
        public const string MobileRequirementAlreadyCompleted = "MobileRequirementAlreadyCompleted";
        public const string MobilePleaseSelectAtleastOneStar = "MobilePleaseSelectAtleastOneStar";
        public const string MobileWorkEffortNotEntered = "MobileWorkEffortNotEntered";
        public const string MobileTaskNotAvailable = "MobileTaskNotAvailable";
        public const string MobileTaskInWrongStatus = "MobileTaskInWrongStatus";
        public const string MobilePleaseFinishAllRequiredQuestions = "MobilePleaseFinishAllRequiredQuestions";
        public const string MobileRequiredQuestionIsNotComplete = "MobileRequiredQuestionIsNotComplete";
        public const string MobileYouMustAnswerAllQuestions = "MobileYouMustAnswerAllQuestions";

        /// <summary>
        /// MobileReduce and MobileReduced are two different strings, as are MobileUndo and
        /// MobileDiscard.
        /// </summary>
        public const string MobileEnterDate = "MobileEnterDate";
        public const string MobileReduce = "MobileReduce";
        public const string MobileDiscard = "MobileDiscard";
        public const string MobileOffShow = "MobileOffShow";
        public const string MobileUndo = "MobileUndo";
        public const string MobileDone = "MobileDone";
        public const string MobileProcessing = "MobileProcessing";
        public const string MobileReduced = "MobileReduced";

        /// <summary>
        /// The ForTicket variant is its own string, so ticket code and task code each pick their
        /// own key.
        /// </summary>
        public const string MobileNotAnsweredAllRequiredQuestionsForTicket = "MobileNotAnsweredAllRequiredQuestionsForTicket";
        public const string MobileNotAnsweredAllRequiredQuestions = "MobileNotAnsweredAllRequiredQuestions";
        public const string MobileSubtasksShouldBeSequencedByDueDate = "MobileSubtasksShouldBeSequencedByDueDate";
        public const string MobileThisTaskCannotBeCompletedUntilSV = "MobileThisTaskCannotBeCompletedUntilSV";

        /// <summary>
        /// MobileQWSortCreationDate uses a QW prefix while the other sort keys use
        /// MobileSortFilter, so a prefix search for sort keys misses it.
        /// </summary>
        public const string MobileCreator = "MobileCreator";
        public const string MobileQWSortCreationDate = "MobileQWSortCreationDate";
        public const string MobileSortFilterDueDate = "MobileSortFilterDueDate";
        public const string MobileSortFilterStatus = "MobileSortFilterStatus";
        public const string MobileSortFilterSummary = "MobileSortFilterSummary";
        public const string MobileSortFilterWorkEffort = "MobileSortFilterWorkEffort";
        public const string MobileSortFilterPriority = "MobileSortFilterPriority";

        /// <summary>
        /// MobileQuickWalkCannotBeSubmitted and MobileQuickWalkNoTasks add two more quick walk
        /// strings beside those declared earlier.
        /// </summary>
        public const string MobileNotCreated = "MobileNotCreated";
        public const string MobileQuickWalkCannotBeSubmitted = "MobileQuickWalkCannotBeSubmitted";
        public const string MobileQuickWalkNoTasks = "MobileQuickWalkNoTasks";

        /// <summary>
        /// MobileTaskCompleted here differs from MobileTaskAlreadyCompleted above, and
        /// MobileTaskReopened differs from MobileTaskAlreadyReopened.
        /// </summary>
        public const string MobileNewTask = "MobileNewTask";
        public const string MobileTaskCompleted = "MobileTaskCompleted";
        public const string MobileTaskReassigned = "MobileTaskReassigned";
        public const string MobileSubtasksUpdated = "MobileSubtasksUpdated";
        public const string MobileWorkEffortAdded = "MobileWorkEffortAdded";
        public const string MobileTaskRated = "MobileTaskRated";
        public const string MobileCustomFormAnswered = "MobileCustomFormAnswered";
        public const string MobileQuickWalkCreated = "MobileQuickWalkCreated";
        public const string MobileQuickWalkSubmitted = "MobileQuickWalkSubmitted";
        public const string MobileQuickWalkEdited = "MobileQuickWalkEdited";
        public const string MobileFollowupTaskCreated = "MobileFollowupTaskCreated";
        /// <summary>
        /// MobileTaskForceClosedTitle is separate from MobileTaskForceClosed above, which has no
        /// Title suffix.
        /// </summary>
        public const string MobileTaskForceClosedTitle = "MobileTaskForceClosedTitle";
        public const string MobileTaskReopened = "MobileTaskReopened";
        public const string MobileSubtaskReopenConfirm = "MobileSubtaskReopenConfirm";
        /// <summary>
        /// The value reads MobileTaskMarkedAsNa, which adds As and keeps a lowercase a, unlike the
        /// field name.
        /// </summary>
        public const string MobileTaskMarkedNa = "MobileTaskMarkedAsNa";

        public const string MobileStoreVisitConducted = "MobileStoreVisitConducted";
        public const string MobileFileDeleted = "MobileFileDeleted";
        public const string MobileFileUploaded = "MobileFileUploaded";
        public const string MobileStoreVisitDeleted = "MobileStoreVisitDeleted";
        /// <summary>
        /// The value reads MobileFileAttachedToQuetion, one letter shorter than the field name, and
        /// any edit to it changes the string every caller passes on.
        /// </summary>
        public const string MobileFileAttachedToQuestion = "MobileFileAttachedToQuetion";
        public const string MobileProductInspected = "MobileProductInspected";
        public const string MobileCategoryInspected = "MobileCategoryInspected";
        public const string MobileFilesUploadConfirmation = "MobileFilesUploadConfirmation";

        /// <summary>
        /// MobileQuickWalkForceClosed and MobileQuickWalkDeleted are distinct from
        /// MobileQuickWalkClosed above.
        /// </summary>
        public const string MobileQuickWalkForceClosed = "MobileQuickWalkForceClosed";
        public const string MobileQuickWalkDeleted = "MobileQuickWalkDeleted";
        public const string MobileInspectedBy = "MobileInspectedBy";

        /// <summary>
        /// MobileAttachmentAdded and MobileAttachmentDeleted are separate from MobileFileUploaded
        /// and MobileFileDeleted above.
        /// </summary>
        public const string MobileAttachmentAdded = "MobileAttachmentAdded";
        public const string MobileAttachmentDeleted = "MobileAttachmentDeleted";
        /// <summary>
        /// MobileNoLocations and MobileNoUsers hold longer values ending in ToDistribute, so the
        /// short field names never appear as strings.
        /// </summary>
        public const string MobileNoLocations = "MobileNoLocationsToDistribute";
        public const string MobileNoUsers = "MobileNoUsersToDistribute";
        public const string MobileStoreVisitAlreadyCompleted = "MobileStoreVisitAlreadyCompleted";
        public const string MobileStoreVisitAlreadyReopened = "MobileStoreVisitAlreadyReopened";

        /// <summary>
        /// MobileCommunication holds MobileCommunicationTask. The four notify keys each name a
        /// separate option and share the MobileNotify prefix.
        /// </summary>
        public const string MobileIndividual = "MobileIndividual";
        public const string MobileCommunication = "MobileCommunicationTask";
        public const string MobileNotifyAllReceiversWhenDistributed = "MobileNotifyAllReceiversWhenDistributed";
        public const string MobileNotifyTaskOwnerWhenDistributed = "MobileNotifyTaskOwnerWhenDistributed";
        public const string MobileNotifyMeWhenTaskIsCompleted = "MobileNotifyMeWhenTaskIsCompleted";
        public const string MobileNotifyTaskOwnerIfOverdue = "MobileNotifyTaskOwnerIfOverdue";

        /// <summary>
        /// MobileUser here is distinct from MobileUserTask below.
        /// </summary>
        public const string MobileStoreVisitTask = "MobileStoreVisitTask";
        public const string MobileUser = "MobileUser";
        public const string MobileQuickWalkTask = "MobileQuickWalkTask";
        public const string MobileVisitFollowUpTask = "MobileVisitFollowUpTask";

        /// <summary>
        /// MobileDistributionInProgress is a separate string from MobileInProgress, whose value is
        /// MobileProgress.
        /// </summary>
        public const string MobileQueuedTasks = "MobileQueuedTasks";
        public const string MobileDistributedTasks = "MobileDistributedTasks";
        public const string MobileDistributionInProgress = "MobileDistributionInProgress";

        /// <summary>
        /// MobileRoleTask and MobileUserTask pair up, and MobileRole below is a third, separate
        /// string.
        /// </summary>
        public const string MobileRoleTask = "MobileRoleTask";
        public const string MobileUserTask = "MobileUserTask";
        public const string MobileCreatedTasks = "MobileCreatedTasks";
        public const string MobileId = "MobileId";
        public const string MobileOwner = "MobileOwner";
        public const string MobileWorkEffort = "MobileWorkEffort";
        public const string MobileSubtasks = "MobileSubtasks";

        /// <summary>
        /// Frequencies run from daily to yearly. MobileDraft and MobileDrafts are separate strings
        /// for the singular and plural.
        /// </summary>
        public const string MobileRoleAssignee = "MobileRoleAssignee";
        public const string MobileUpdated = "MobileUpdated";
        public const string MobileDistributionDate = "MobileDistributionDate";
        public const string MobileDaily = "MobileDaily";
        public const string MobileWeekly = "MobileWeekly";
        public const string MobileMonthly = "MobileMonthly";
        public const string MobileYearly = "MobileYearly";
        public const string MobileDrafts = "MobileDrafts";
        public const string MobileActive = "MobileActive";
        public const string MobileOnHold = "MobileOnHold";
        public const string MobileRole = "MobileRole";
        public const string MobileFrequency = "MobileFrequency";
        public const string MobileNextDistribution = "MobileNextDistribution";
        public const string MobileDraft = "MobileDraft";

        /// <summary>
        /// Seven weekday keys, Sunday to Saturday, then seven Of variants in the same order, then
        /// MobileUndefined. System.DayOfWeek also starts with Sunday as zero, but constants have no
        /// index, so mapping a day number to a key needs explicit code.
        /// </summary>
        public const string MobileSunday = "MobileSunday";
        public const string MobileMonday = "MobileMonday";
        public const string MobileTuesday = "MobileTuesday";
        public const string MobileWednesday = "MobileWednesday";
        public const string MobileThursday = "MobileThursday";
        public const string MobileFriday = "MobileFriday";
        public const string MobileSaturday = "MobileSaturday";
        public const string MobileSundayOf = "MobileSundayOf";
        public const string MobileMondayOf = "MobileMondayOf";
        public const string MobileTuesdayOf = "MobileTuesdayOf";
        public const string MobileWednesdayOf = "MobileWednesdayOf";
        public const string MobileThursdayOf = "MobileThursdayOf";
        public const string MobileFridayOf = "MobileFridayOf";
        public const string MobileSaturdayOf = "MobileSaturdayOf";
        public const string MobileUndefined = "MobileUndefined";

        /// <summary>
        /// MobileLast, then 31 ordinal keys, 1st to 31st, one per possible day of a month. The
        /// suffixes follow English rules: 21st, 22nd and 23rd end like 1st, 2nd and 3rd, while 11th
        /// to 13th end in th.
        /// </summary>
        public const string MobileLast = "MobileLast";
        public const string MobileOrder1st = "MobileOrder1st";
        public const string MobileOrder2nd = "MobileOrder2nd";
        public const string MobileOrder3rd = "MobileOrder3rd";
        public const string MobileOrder4th = "MobileOrder4th";
        public const string MobileOrder5th = "MobileOrder5th";
        public const string MobileOrder6th = "MobileOrder6th";
        public const string MobileOrder7th = "MobileOrder7th";
        public const string MobileOrder8th = "MobileOrder8th";
        public const string MobileOrder9th = "MobileOrder9th";
        public const string MobileOrder10th = "MobileOrder10th";
        public const string MobileOrder11th = "MobileOrder11th";
        public const string MobileOrder12th = "MobileOrder12th";
        public const string MobileOrder13th = "MobileOrder13th";
        public const string MobileOrder14th = "MobileOrder14th";
        public const string MobileOrder15th = "MobileOrder15th";
        public const string MobileOrder16th = "MobileOrder16th";
        public const string MobileOrder17th = "MobileOrder17th";
        public const string MobileOrder18th = "MobileOrder18th";
        public const string MobileOrder19th = "MobileOrder19th";
        public const string MobileOrder20th = "MobileOrder20th";
        public const string MobileOrder21st = "MobileOrder21st";
        public const string MobileOrder22nd = "MobileOrder22nd";
        public const string MobileOrder23rd = "MobileOrder23rd";
        public const string MobileOrder24th = "MobileOrder24th";
        public const string MobileOrder25th = "MobileOrder25th";
        public const string MobileOrder26th = "MobileOrder26th";
        public const string MobileOrder27th = "MobileOrder27th";
        public const string MobileOrder28th = "MobileOrder28th";
        public const string MobileOrder29th = "MobileOrder29th";
        public const string MobileOrder30th = "MobileOrder30th";
        public const string MobileOrder31st = "MobileOrder31st";
        /// <summary>
        /// Twelve month keys, January to December. A month number such as 3 maps to MobileMarch
        /// only through explicit code, since constants cannot be indexed.
        /// </summary>
        public const string MobileJanuary = "MobileJanuary";
        public const string MobileFebruary = "MobileFebruary";
        public const string MobileMarch = "MobileMarch";
        public const string MobileApril = "MobileApril";
        public const string MobileMay = "MobileMay";
        public const string MobileJune = "MobileJune";
        public const string MobileJuly = "MobileJuly";
        public const string MobileAugust = "MobileAugust";
        public const string MobileSeptember = "MobileSeptember";
        public const string MobileOctober = "MobileOctober";
        public const string MobileNovember = "MobileNovember";
        public const string MobileDecember = "MobileDecember";
    }
}
