/*
 * Defines string identifiers, one per member, grouped under section comments by screen or view, so
 * that code naming an element can use a member name instead of repeating a literal. No member is
 * computed or refers to another: each is a public string set from a literal, const down to
 * TaskViewNameId and static fields from ChipsTagName on. In most members the value is the member
 * name with a trailing "Id" or "BtnId" removed, or the name itself when it has no such ending, but
 * a few values differ from their names, and a lookup only ever sees the value. Four values carry a
 * {0} format item and are meant to be completed with string.Format before use.
 */
namespace ZennoVex.Resources
{
    public static partial class AutomationIds
    {
        // common
        public const string ActivityIndicatorId = "ActivityIndicator";
        /// <summary>
        /// "Calendar" is also the first word of many values here, such as "CalendarDayCell",
        /// "CalendarKeyView" and "CalendarPageCalendar", so code that matched by prefix or
        /// substring would hit all of them; only exact equality singles this one out.
        /// </summary>
        public const string CalendarId = "Calendar";
        /// <summary>
        /// Members down to TaskViewNameId are const: the compiler copies each value into every
        /// place that uses it, other assemblies included, so a changed value reaches those only
        /// after they are rebuilt. In return these can appear where C# requires a constant, such as
        /// attribute arguments, switch case labels and default parameter values.
        /// </summary>
        public const string CalendarDayCellId = "CalendarDayCell";
        /// <summary>
        /// This value is CalendarDayCellId's value with "Disabled" appended, so a StartsWith or
        /// Contains match on "CalendarDayCell" also accepts the disabled cell; only exact
        /// comparison keeps the two apart.
        /// </summary>
        public const string CalendarDayCellDisabledId = "CalendarDayCellDisabled";
        /// <summary>
        /// Here the value is not the member name shortened: the member says SearchedLabelCell but
        /// the string is "SearchListCell", and that string is what any match uses.
        /// </summary>
        public const string SearchedLabelCellId = "SearchListCell";
        /// <summary>
        /// Members ending in BtnId drop that whole ending from their value, so this one is
        /// "PopupBarCancel" with no "Button" left; MultiPickerSaveBtnId below is the one BtnId
        /// member whose value ends in "Button" instead.
        /// </summary>
        public const string PopupBarCancelBtnId = "PopupBarCancel";
        /// <summary>
        /// The save and cancel values share the "PopupBar" start and differ only in the last word,
        /// so they can be told apart only by comparing the whole string.
        /// </summary>
        public const string PopupBarSaveBtnId = "PopupBarSave";
        /// <summary>
        /// These photo values carry no screen prefix; the screen-specific carousels, such as
        /// "CreateTaskPhotoCarousel", "CreateTicketPhotoCarousel", "CreateEventPhotoCarousel" and
        /// "NewCommentPhotoCarousel", are separate values defined in their own sections.
        /// </summary>
        public const string PhotoCreateBtnId = "PhotoCreate";
        public const string PhotoCarouselItemId = "PhotoCarouselItem";
        /// <summary>
        /// "PhotoCarouselItemDelete" begins with the whole of "PhotoCarouselItem", so a prefix
        /// match on the item value would also take its delete control.
        /// </summary>
        public const string PhotoCarouselItemDeleteBtnId = "PhotoCarouselItemDelete";
        public const string PriorityPopupListId = "PriorityPopupList";
        /// <summary>
        /// "PriorityPopupListCell" begins with the whole of "PriorityPopupList"; the create-ticket
        /// priorities list further down is a different string, "CreateTicketPrioritiesPopupList",
        /// and does not share this start.
        /// </summary>
        public const string PriorityPopupListCellId = "PriorityPopupListCell";

        // buttons and popups
        public const string SinglePopupBtnId = "SinglePopup";   // popup like "LANGUAGE"

        //  CircleView
        public const string CircleViewTextLabelId = "CircleViewTextLabel";

        // Panels
        public const string ImageTitleTextPanelTitleLabelId = "ImageTitleTextPanelTitleLabel";
        /// <summary>
        /// Each panel block below names the panel type, then the part, then Id, and the value drops
        /// the Id; the blocks differ in which parts they list.
        /// </summary>
        public const string ImageTitleTextPanelTextLabelId = "ImageTitleTextPanelTextLabel";
        /// <summary>
        /// This value keeps the trailing "Id" that its sibling panel values drop, so code that
        /// rebuilt an id by cutting "Id" off the member name would produce
        /// "ImageTitleTextPanelIconDetail", which is not this value.
        /// </summary>
        public const string ImageTitleTextPanelIconDetailId = "ImageTitleTextPanelIconDetailId";

        /// <summary>
        /// The IconTitleText values differ from the ImageTitleText ones only in the first word, so
        /// a substring match on, say, "TitleTextPanelTitleLabel" would hit both panels.
        /// </summary>
        public const string IconTitleTextPanelTitleLabelId = "IconTitleTextPanelTitleLabel";
        public const string IconTitleTextPanelTextLabelId = "IconTitleTextPanelTextLabel";

        /// <summary>
        /// The toggle panel values share "IconTitleText" with the plain panel but continue with
        /// "Toggle" before "Panel", so neither set is a prefix of the other.
        /// </summary>
        public const string IconTitleTextTogglePanelTitleLabelId = "IconTitleTextTogglePanelTitleLabel";
        public const string IconTitleTextTogglePanelTextLabelId = "IconTitleTextTogglePanelTextLabel";
        /// <summary>
        /// Among the panel blocks only this toggle panel and the Selector panel define a Switch id,
        /// and both values end in "PanelSwitch".
        /// </summary>
        public const string IconTitleTextTogglePanelSwitchId = "IconTitleTextTogglePanelSwitch";

        /// <summary>
        /// The counter panel block lists a title label only; it has no text or value id of its own
        /// here.
        /// </summary>
        public const string IconTitleCounterPanelTitleLabelId = "IconTitleCounterPanelTitleLabel";

        /// <summary>
        /// "SelectorPanel" values are not a prefix of the selector item values in the Selectors
        /// sections, which continue with the item kind after "Selector", as in
        /// "SelectorIconItemIcon".
        /// </summary>
        public const string SelectorPanelTitleLabelId = "SelectorPanelTitleLabel";
        public const string SelectorPanelTextLabelId = "SelectorPanelTextLabel";
        public const string SelectorPanelSwitchId = "SelectorPanelSwitch";

        /// <summary>
        /// The TitleValue panel has three label ids; the text and value labels differ only in their
        /// middle word, "Text" against "Value".
        /// </summary>
        public const string TitleValuePanelTitleLabelId = "TitleValuePanelTitleLabel";
        public const string TitleValuePanelTextLabelId = "TitleValuePanelTextLabel";
        /// <summary>
        /// Like its two siblings, this value ends in "Label", so all three TitleValue values share
        /// both the "TitleValuePanel" start and the "Label" end.
        /// </summary>
        public const string TitleValuePanelValueLabelId = "TitleValuePanelValueLabel";

        // ModalHeaderView
        public const string ModalHeaderViewIconImageId = "ModalHeaderViewIconImage";
        /// <summary>
        /// Both ModalHeaderView values are the member name without "Id", one ending in Image, the
        /// other in Label.
        /// </summary>
        public const string ModalHeaderViewTitleLabelId = "ModalHeaderViewTitleLabel";

        // States
        public const string StateEnabled = "StateEnabled";
        /// <summary>
        /// StateEnabled and StateDisabled have no Id ending and their values equal the member names
        /// exactly; the two share only "State", so neither is a prefix of the other.
        /// </summary>
        public const string StateDisabled = "StateDisabled";

        // MultiPicker 
        public const string MultiPickerSaveBtnId = "MultiPickerSaveButton";

        // Navigation
        public const string NavigationClose = "NavigationClose";
        /// <summary>
        /// NavigationClose and LoaderIndicator have no Id ending, so their values are the names as
        /// written; "LoaderIndicator" and "ActivityIndicator" are separate values.
        /// </summary>
        public const string LoaderIndicator = "LoaderIndicator";

        // CreateTask
        public const string CreateTaskTitleEntryId = "CreateTaskTitleEntry";
        /// <summary>
        /// In this CreateTask block each value starts with "CreateTask" and is the member name with
        /// Id or BtnId removed, except the two Priority masks, which hold a {0} slot instead of an
        /// "ItemMask" part.
        /// </summary>
        public const string CreateTaskDescriptionEditorId = "CreateTaskDescriptionEditor";
        /// <summary>
        /// The placeholder label value starts with "CreateTaskDescription", as the editor value
        /// above does, so a prefix match on that text takes both.
        /// </summary>
        public const string CreateTaskDescriptionPlaceholderLabelId = "CreateTaskDescriptionPlaceholderLabel";
        public const string CreateTaskTaskTagId = "CreateTaskTaskTag";
        /// <summary>
        /// The task, quick task and recurring task tag values differ only in the word before
        /// "TaskTag", and none of the three is a prefix of another.
        /// </summary>
        public const string CreateTaskQuickTaskTagId = "CreateTaskQuickTaskTag";
        public const string CreateTaskRecurringTaskTagId = "CreateTaskRecurringTaskTag";
        /// <summary>
        /// "CreateTaskRoleTag" and "CreateTaskUserTag" are separate strings from
        /// "CreateTaskAssignedRoleTag" and "CreateTaskAssignedUserTag" below; none of the four
        /// starts with another.
        /// </summary>
        public const string CreateTaskRoleTagId = "CreateTaskRoleTag";
        public const string CreateTaskUserTagId = "CreateTaskUserTag";
        /// <summary>
        /// The popup value and both formatted Priority item ids begin with "CreateTaskPriority", as
        /// does "CreateTaskPriorityTag" below, so a prefix match on that text would take all of
        /// them.
        /// </summary>
        public const string CreateTaskPriorityPopupId = "CreateTaskPriorityPopup";
        /// <summary>
        /// A composite format string: string.Format(CreateTaskPriorityItemMaskCheckedId, 2) gives
        /// "CreateTaskPriority2Checked", and a null object argument inserts nothing, giving
        /// "CreateTaskPriorityChecked". string.Format with no argument throws FormatException, and
        /// used unformatted the literal "{0}" stays in the id.
        /// </summary>
        public const string CreateTaskPriorityItemMaskCheckedId = "CreateTaskPriority{0}Checked";
        /// <summary>
        /// Same slot as the checked mask, so one argument gives one id per state: 2 yields
        /// "CreateTaskPriority2Unchecked" here and "CreateTaskPriority2Checked" above, the two
        /// differing only in "Un".
        /// </summary>
        public const string CreateTaskPriorityItemMaskUncheckedId = "CreateTaskPriority{0}Unchecked";
        public const string CreateTaskLocationRemovePopupId = "CreateTaskLocationRemovePopup";
        /// <summary>
        /// The popup values in this block end in "Popup", while the subtask priority picker in the
        /// CreateSubTask section ends in "Popover"; the two endings are different strings.
        /// </summary>
        public const string CreateTaskAssignRemovePopupId = "CreateTaskAssignRemovePopup";
        /// <summary>
        /// "CreateTaskDistribute" begins this popup, the two layout values below and
        /// "CreateTaskDistributeTag" further down, so a prefix match on it would take all four.
        /// </summary>
        public const string CreateTaskDistributePopupId = "CreateTaskDistributePopup";
        public const string CreateTaskDistributeLocationLayoutId = "CreateTaskDistributeLocationLayout";
        /// <summary>
        /// The location and individual layout values differ only in the word between "Distribute"
        /// and "Layout".
        /// </summary>
        public const string CreateTaskDistributeIndividualLayoutId = "CreateTaskDistributeIndividualLayout";
        /// <summary>
        /// The recurring settings dropdown is the start of
        /// "CreateTaskRecurringSettingsFrequencyPanel", defined apart at the end of this section,
        /// so a prefix match on this value also takes the frequency panel.
        /// </summary>
        public const string CreateTaskRecurringSettingsDropDownId = "CreateTaskRecurringSettingsDropDown";
        /// <summary>
        /// The dropdown value uses "Requirements" while the add and item values use "Requirement",
        /// and "CreateTaskRequirement" begins all three.
        /// </summary>
        public const string CreateTaskRequirementsDropDownId = "CreateTaskRequirementsDropDown";
        public const string CreateTaskRequirementAddBtnId = "CreateTaskRequirementAdd";
        /// <summary>
        /// "CreateTaskRequirementItemLayout" and "CreateTaskRequirementAdd" share
        /// "CreateTaskRequirement" and then split, so neither is a prefix of the other.
        /// </summary>
        public const string CreateTaskRequirementItemLayoutId = "CreateTaskRequirementItemLayout";
        /// <summary>
        /// As with requirements, the dropdown uses the plural "Subtasks" and the item,
        /// remove-layout and remove values the singular "Subtask".
        /// </summary>
        public const string CreateTaskSubtasksDropDownId = "CreateTaskSubtasksDropDown";
        public const string CreateTaskSubtaskItemLayoutId = "CreateTaskSubtaskItemLayout";
        /// <summary>
        /// The remove layout value, "CreateTaskSubtaskItemRemoveLayout", and the remove button
        /// value, "CreateTaskSubtaskRemove", are distinct, and neither begins with the other.
        /// </summary>
        public const string CreateTaskSubtaskItemRemoveLayoutId = "CreateTaskSubtaskItemRemoveLayout";
        public const string CreateTaskSubtaskRemoveBtnId = "CreateTaskSubtaskRemove";
        /// <summary>
        /// The only value in this block joining two subjects in one name; it is the member name
        /// minus "Id", like its neighbours.
        /// </summary>
        public const string CreateTaskOwnerAndLocationDropDownId = "CreateTaskOwnerAndLocationDropDown";
        /// <summary>
        /// The owner-by and created-by panel values both end in "ByPanel" and differ only in the
        /// word before it.
        /// </summary>
        public const string CreateTaskOwnerByPanelId = "CreateTaskOwnerByPanel";
        public const string CreateTaskCreatedByPanelId = "CreateTaskCreatedByPanel";
        public const string CreateTaskOtherDetailsExpanderId = "CreateTaskOtherDetailsExpander";
        /// <summary>
        /// This run of panel values, from EstimatedEffort to SupportGroup, has each value ending in
        /// "Panel" with nothing after it.
        /// </summary>
        public const string CreateTaskEstimatedEffortPanelId = "CreateTaskEstimatedEffortPanel";
        public const string CreateTaskCategoryPanelId = "CreateTaskCategoryPanel";
        public const string CreateTaskDepartmentPanelId = "CreateTaskDepartmentPanel";
        /// <summary>
        /// "CreateTaskAllowCompletePanel" and "CreateTaskRequireSubtasksPanel" do not collide with
        /// the subtask dropdown above, since "RequireSubtasks" follows "CreateTask" directly.
        /// </summary>
        public const string CreateTaskAllowCompletePanelId = "CreateTaskAllowCompletePanel";
        public const string CreateTaskRequireSubtasksPanelId = "CreateTaskRequireSubtasksPanel";
        /// <summary>
        /// The help ticket and support group panels close the panel run; both follow the same
        /// member-name-minus-Id rule.
        /// </summary>
        public const string CreateTaskHelpTicketPanelId = "CreateTaskHelpTicketPanel";
        public const string CreateTaskSupportGroupPanelId = "CreateTaskSupportGroupPanel";
        /// <summary>
        /// The notify dropdown and notification panel values share "CreateTaskNotif" but then
        /// split, so each needs exact matching.
        /// </summary>
        public const string CreateTaskNotifyDropDownId = "CreateTaskNotifyDropDown";
        public const string CreateTaskNotificationPanelId = "CreateTaskNotificationPanel";
        /// <summary>
        /// The auto-nudge label and switch differ only in the final word, "Label" against "Switch".
        /// </summary>
        public const string CreateTaskAutoNudgeNotificationLabelId = "CreateTaskAutoNudgeNotificationLabel";
        public const string CreateTaskAutoNudgeNotificationSwitchId = "CreateTaskAutoNudgeNotificationSwitch";
        /// <summary>
        /// The three Assigned tag values share "CreateTaskAssigned" and differ in the word before
        /// "Tag": Level, Role and User.
        /// </summary>
        public const string CreateTaskAssignedLevelTagId = "CreateTaskAssignedLevelTag";
        public const string CreateTaskAssignedRoleTagId = "CreateTaskAssignedRoleTag";
        public const string CreateTaskAssignedUserTagId = "CreateTaskAssignedUserTag";
        /// <summary>
        /// This tag is the fourth value starting with "CreateTaskDistribute", after the popup and
        /// the two layouts above.
        /// </summary>
        public const string CreateTaskDistributeTagId = "CreateTaskDistributeTag";
        public const string CreateTaskPriorityTagId = "CreateTaskPriorityTag";
        /// <summary>
        /// The start date and due date tags differ only in their first word after "CreateTask".
        /// </summary>
        public const string CreateTaskStartDateTagId = "CreateTaskStartDateTag";
        public const string CreateTaskDueDateTagId = "CreateTaskDueDateTag";
        /// <summary>
        /// The value keeps the member's "QTask" spelling, "CreateTaskQTaskNotifyList", so it must
        /// be matched as written.
        /// </summary>
        public const string CreateTaskQTaskNotifyListId = "CreateTaskQTaskNotifyList";
        /// <summary>
        /// "CreateTaskDepartmentTag" and the department panel value above share
        /// "CreateTaskDepartment" and differ in the last word.
        /// </summary>
        public const string CreateTaskDepartmentTagId = "CreateTaskDepartmentTag";
        /// <summary>
        /// "CreateTaskLocationsTag" uses the plural, while the remove popup uses "Location";
        /// "CreateTaskLocation" begins both.
        /// </summary>
        public const string CreateTaskLocationsTagId = "CreateTaskLocationsTag";
        /// <summary>
        /// This value and the next two sit in the CreateTask section but do not start with
        /// "CreateTask".
        /// </summary>
        public const string AddMoreAssignmentsViewId = "AddMoreAssignmentsView";
        /// <summary>
        /// The value is "AssignmentLebel", not the member name minus "Id"; a match must use this
        /// exact spelling, which the member name does not show.
        /// </summary>
        public const string AssignmentLabelId = "AssignmentLebel";

        /// <summary>
        /// The value has no CreateTask prefix, so a prefix match on "CreateTask" does not take it.
        /// </summary>
        public const string EditDescriptionTextEditorId = "EditDescriptionTextEditor";

        /// <summary>
        /// It begins with the whole recurring settings dropdown value,
        /// "CreateTaskRecurringSettings", then adds "FrequencyPanel".
        /// </summary>
        public const string CreateTaskRecurringSettingsFrequencyPanelId = "CreateTaskRecurringSettingsFrequencyPanel";

        // CreateQuickTask
        public const string DistributeToSecondaryLocationsSwitchId = "DistributeToSecondaryLocationsSwitchId";
        /// <summary>
        /// The label value matches the switch value except for "Label" against "Switch" before the
        /// kept "Id".
        /// </summary>
        public const string DistributeToSecondaryLocationsLabelId = "DistributeToSecondaryLocationsLabelId";

        // DisplaySettings page
        public const string DomainInputId = "DomainInput";
        /// <summary>
        /// "SharedDeviceSwitch" and the login page's "SharedSwitchIndicator" both start with
        /// "Shared" and then differ.
        /// </summary>
        public const string SharedDeviceSwitchId = "SharedDeviceSwitch";
        /// <summary>
        /// The value has no screen prefix, and several other values end with it
        /// ("MultiPickerSaveButton", "RatingPageSaveButton", "TextCreatorSaveButton" and more), so
        /// a suffix or Contains match would hit them; only exact equality picks this one.
        /// </summary>
        public const string SaveButtonId = "SaveButton";

        // Login page
        public const string UsernameInputId = "UsernameInput";
        /// <summary>
        /// "PasswordInput" and "UsernameInput" share only the "Input" ending; the SAML username
        /// value is "SamlUsernameInput", which contains "UsernameInput" as a substring.
        /// </summary>
        public const string PasswordInputId = "PasswordInput";
        /// <summary>
        /// "Login" is the first word of "LoginViaSaml", "LoginPreferences" and "LoginKeyView", so
        /// this short value is unique only under exact comparison.
        /// </summary>
        public const string LoginBtnId = "Login";
        /// <summary>
        /// "ForgotPassword" begins "ForgotPasswordScreenKeyView" in the forgot password section, so
        /// a prefix match would take both.
        /// </summary>
        public const string ForgotPasswordBtnId = "ForgotPassword";
        /// <summary>
        /// "LoginViaSaml" and the SAML page's "SamlLogin" are different strings; one starts with
        /// "Login", the other with "Saml".
        /// </summary>
        public const string LoginViaSamlBtnId = "LoginViaSaml";
        public const string LoginPreferencesBtnId = "LoginPreferences";
        /// <summary>
        /// "PreviousLoginLabel" contains "Login" but does not start with it, so it falls outside a
        /// prefix match on "Login".
        /// </summary>
        public const string PreviousLoginLabelId = "PreviousLoginLabel";
        /// <summary>
        /// The value ends in "Indicator" and starts with "Shared", so it shares the "Shared" start
        /// with the display settings switch.
        /// </summary>
        public const string SharedSwitchIndicatorId = "SharedSwitchIndicator";

        // SAML login page 
        public const string SamlLoginScreenKeyViewId = "SamlLoginScreenKeyView";

        // Forgot password screen
        public const string ForgotPasswordScreenKeyViewId = "ForgotPasswordScreenKeyView";
        /// <summary>
        /// "EmailInputField" ends in "Field", unlike the login input values, which end in "Input".
        /// </summary>
        public const string EmailInputFieldId = "EmailInputField";
        /// <summary>
        /// "ResetPassword" comes from a BtnId member, so the "BtnId" ending is gone and no "Button"
        /// remains.
        /// </summary>
        public const string ResetPasswordBtnId = "ResetPassword";
        
        // SAML login page 
        public const string SamlUsernameInputId = "SamlUsernameInput";
        /// <summary>
        /// "SamlLogin" begins "SamlLoginScreenKeyView", so a prefix match on it also takes the SAML
        /// screen key view.
        /// </summary>
        public const string SamlLoginBtnId = "SamlLogin";

        /// <summary>
        /// The value, "AuthentificationPageSettings", is not derived from the member name
        /// AuthPageSettings; it is the value that a match compares.
        /// </summary>
        public const string AuthPageSettings = "AuthentificationPageSettings";
        
        // Menu Navigation
        public const string NavigationQueuedJobsCellId = "NavigationQueuedJobsCell";
        /// <summary>
        /// In this menu block each value starts with "Navigation" and ends with "Cell", with the
        /// member's Id removed.
        /// </summary>
        public const string NavigationDashboardCellId = "NavigationDashboardCell";
        /// <summary>
        /// "NavigationTasksCell" is not a prefix of "NavigationTasksCreationCell" below; the two
        /// split after "NavigationTasksC".
        /// </summary>
        public const string NavigationTasksCellId = "NavigationTasksCell";
        public const string NavigationQuickWalksCellId = "NavigationQuickWalksCell";
        /// <summary>
        /// The menu cell value is spelled "StoreVisit", while the key view value for that screen is
        /// "SotreVisitsKeyView"; the two do not share a prefix after "S".
        /// </summary>
        public const string NavigationStoreVisitCellId = "NavigationStoreVisitCell";
        public const string NavigationCalendarCellId = "NavigationCalendarCell";
        public const string NavigationKnowledgeBaseCellId = "NavigationKnowledgeBaseCell";
        public const string NavigationNewsCellId = "NavigationNewsCell";
        public const string NavigationSettingsCellId = "NavigationSettingsCell";
        /// <summary>
        /// "NavigationUseByCell" follows the same Navigation...Cell pattern as its neighbours.
        /// </summary>
        public const string NavigationUseByCellId = "NavigationUseByCell";
        public const string NavigationTicketCellId = "NavigationTicketCell";
        /// <summary>
        /// The logout cell is the last of this block; "NavigationTasksCreationCell", placed later,
        /// also follows the Navigation...Cell pattern.
        /// </summary>
        public const string NavigationLogoutCellId = "NavigationLogoutCell";

        // Navigation
        public const string NavigationOpenDrawerActionId = "NavigationOpenDrawerAction";
        /// <summary>
        /// "NavigationBack" is the shortened form of a BtnId member, with no "Button" in the value.
        /// </summary>
        public const string NavigationBackBtnId = "NavigationBack";
        /// <summary>
        /// "NavigationMenu" begins "NavigationMenuList", "NavigationMenuUserProfile" and
        /// "NavigationMenuEndImpersonationButton", so only exact equality isolates it.
        /// </summary>
        public const string NavigationMenuBtnId = "NavigationMenu";
        public const string NavigationMenuListId = "NavigationMenuList";
        /// <summary>
        /// Like the menu list value above, this one starts with the whole "NavigationMenu" value.
        /// </summary>
        public const string NavigationMenuUserProfileId = "NavigationMenuUserProfile";

        // KeyViewIDs
        public const string DashbaordKeyViewId = "DashbaordKeyView";
        /// <summary>
        /// Most values here end in "KeyView"; the knowledge base and settings entries end in
        /// "BaseView" instead, and other screens' key views ("SamlLoginScreenKeyView",
        /// "ForgotPasswordScreenKeyView", "CreateSubTaskScreenKeyView") live in their own sections.
        /// </summary>
        public const string TasksKeyViewId = "TasksKeyView";
        public const string QuickWalksKeyViewId = "QuickWalksKeyView";
        /// <summary>
        /// The value repeats the member's spelling exactly, as "DashbaordKeyView" above does, and
        /// matching must use that spelling.
        /// </summary>
        public const string SotreVisitsKeyViewId = "SotreVisitsKeyView";
        public const string CalendarKeyViewId = "CalendarKeyView";
        /// <summary>
        /// "KnowledgeBaseView" and "SettingsBaseView" share the "BaseView" ending and nothing else.
        /// </summary>
        public const string KnowledgeBaseViewId = "KnowledgeBaseView";
        public const string SettingsBaseViewId = "SettingsBaseView";
        /// <summary>
        /// "LoginKeyView" starts with "Login", the login button's value, so a prefix match on
        /// "Login" also reaches it.
        /// </summary>
        public const string LoginKeyViewId = "LoginKeyView";
        
        // Navigation
        public const string NavigationSaveBtnId = "NavigationSave";
        /// <summary>
        /// Though listed apart, this cell value follows the same Navigation...Cell pattern as the
        /// menu cells.
        /// </summary>
        public const string NavigationTasksCreationCellId = "NavigationTasksCreationCell";
        /// <summary>
        /// The member ends in ButtonId, so the value keeps "Button" after dropping "Id", unlike the
        /// BtnId members in this block.
        /// </summary>
        public const string NavigationMenuEndImpersonationButtonId = "NavigationMenuEndImpersonationButton";
        
        // Toolbar
        public const string NavigationBarToolBarItemIcon = "NavigationBarToolBarItemIcon";

        /// <summary>
        /// The ToolbarButtonItem members have no Id ending; each value equals its name and differs
        /// only in the last word.
        /// </summary>
        public const string ToolbarButtonItemEdit = "ToolbarButtonItemEdit";
        public const string ToolbarButtonItemMore = "ToolbarButtonItemMore";
        /// <summary>
        /// "ToolbarButtonItemSearch" and "ToolbarButtonItemSort" are separate from the Tasks page's
        /// own "TasksSearch" and "TasksSort" values.
        /// </summary>
        public const string ToolbarButtonItemSearch = "ToolbarButtonItemSearch";
        public const string ToolbarButtonItemSort = "ToolbarButtonItemSort";
        public const string ToolbarButtonItemTime = "ToolbarButtonItemTime";
        public const string ToolbarButtonItemUser = "ToolbarButtonItemUser";
        public const string ToolbarButtonItemExport = "ToolbarButtonItemExport";
        public const string ToolbarButtonItemActivity = "ToolbarButtonItemActivity";
        public const string ToolbarButtonItemFilter = "ToolbarButtonItemFilter";
        /// <summary>
        /// "ToolbarButtonItemAdd" and "ToolbarButtonItemActivity" share "ToolbarButtonItemA";
        /// neither is a prefix of the other.
        /// </summary>
        public const string ToolbarButtonItemAdd = "ToolbarButtonItemAdd";
        public const string ToolbarButtonItemLocation = "ToolbarButtonItemLocation";

        // Tasks Page
        public const string TasksSortBtnId = "TasksSort";
        /// <summary>
        /// Both Tasks page values come from BtnId members, so no "Button" appears in them.
        /// </summary>
        public const string TasksSearchBtnId = "TasksSearch";

        /// <summary>
        /// Each sort option value starts with "Sort" and ends with "Cell"; the direction values
        /// below, "SortAsc" and "SortDesc", lack the "Cell" ending.
        /// </summary>
        public const string SortDueDateCellId = "SortDueDateCell";
        public const string SortStatusCellId = "SortStatusCell";
        public const string SortSummaryCellId = "SortSummaryCell";
        public const string SortWorkEffortCellId = "SortWorkEffortCell";
        public const string SortPriorityCellId = "SortPriorityCell";
        /// <summary>
        /// "SortAsc" and "SortDesc" are also the start of no other value here, but
        /// "TicketSortAscLabel" and similar contain "SortAsc" as a substring.
        /// </summary>
        public const string SortAscBtnId = "SortAsc";
        public const string SortDescBtnId = "SortDesc";

        /// <summary>
        /// "TaskCellTitle" begins "TaskCellTitleLabel" in the TaskLayout section, so a prefix match
        /// on it also takes that label.
        /// </summary>
        public const string TaskCellTitleId = "TaskCellTitle";

        /// <summary>
        /// "TasksChangeView" and "TasksFilters" are BtnId members with the ending dropped.
        /// </summary>
        public const string TasksChangeViewBtnId = "TasksChangeView";
        public const string TasksFiltersBtnId = "TasksFilters";

        /// <summary>
        /// "TasksFloatingMenu" and the four Fab values below all start with "Tasks"; the Fab ones
        /// share "TasksFab".
        /// </summary>
        public const string TasksFloatingMenuBtnId = "TasksFloatingMenu";
        public const string TasksFabMoreViewsBtnId = "TasksFabMoreViews";
        public const string TasksFabCreateQuickTaskBtnId = "TasksFabCreateQuickTask";
        /// <summary>
        /// "TasksFabView" is not a prefix of "TasksFabMoreViews"; they split right after
        /// "TasksFab".
        /// </summary>
        public const string TasksFabViewBtnId = "TasksFabView";
        /// <summary>
        /// TaskViewNameId is the last const member; the members that follow are static fields.
        /// </summary>
        public const string TaskViewNameId = "TaskViewName";
        
        // ActionSheet
        public static string ChipsTagName = "ChipsTagName";
        /// <summary>
        /// From ChipsTagName on, members are static string fields, not const: callers read them at
        /// run time, so a changed value reaches other assemblies without a rebuild, but they cannot
        /// be used where a constant is required. They are not readonly, so any assignment changes
        /// what every later reader sees.
        /// </summary>
        public static string SearchableListViewListId = "SearchableListViewList";
        /// <summary>
        /// The searchable list view's list and search view values share "SearchableListView" and
        /// differ in the last word.
        /// </summary>
        public static string SearchableListViewSearchViewId = "SearchableListViewSearchView";
        
        // CreateTask
        public static string CreateTaskPhotoCarouselId = "CreateTaskPhotoCarousel";
        /// <summary>
        /// This second CreateTask section uses static fields; its values still start with
        /// "CreateTask" and drop "Id".
        /// </summary>
        public static string CreateTaskDistributionHeaderId = "CreateTaskDistributionHeader";
        public static string CreateTaskCreateAsLabelId = "CreateTaskCreateAsLabel";
        /// <summary>
        /// "CreateTaskCreateAsLabel" and "CreateTaskAssignToLabel" end in "Label" and do not start
        /// with each other.
        /// </summary>
        public static string CreateTaskAssignToLabelId = "CreateTaskAssignToLabel";
        
        // CreateSubTask
        public static string CreateSubTaskScreenKeyViewId = "CreateSubTaskScreenKeyView";
        /// <summary>
        /// Every value in this section starts with "CreateSubTask", with a capital T, and is the
        /// member name minus "Id".
        /// </summary>
        public static string CreateSubTaskRoleNameTagId = "CreateSubTaskRoleNameTag";
        public static string CreateSubTaskSelectStartDateTagId = "CreateSubTaskSelectStartDateTag";
        /// <summary>
        /// The select start, end, work effort and priority tag values all begin with
        /// "CreateSubTaskSelect" and end in "Tag".
        /// </summary>
        public static string CreateSubTaskSelectEndDateTagId = "CreateSubTaskSelectEndDateTag";
        public static string CreateSubTaskSelectWorkEffortTagId = "CreateSubTaskSelectWorkEffortTag";
        public static string CreateSubTaskSelectPriorityTagId = "CreateSubTaskSelectPriorityTag";
        public static string CreateSubTaskTitleEntryId = "CreateSubTaskTitleEntry";
        /// <summary>
        /// "CreateSubTaskTitleEntry" and "CreateSubTaskDescriptionEditor" follow the same Entry and
        /// Editor endings as the CreateTask title and description values.
        /// </summary>
        public static string CreateSubTaskDescriptionEditorId = "CreateSubTaskDescriptionEditor";
        /// <summary>
        /// The subtask priority picker ends in "Popover", while the CreateTask priority picker ends
        /// in "Popup".
        /// </summary>
        public static string CreateSubTaskPriorityPopoverId = "CreateSubTaskPriorityPopover";

        // TaskLayout
        public static string TaskCellDeferredIcon = "TaskCellDeferredIcon";
        /// <summary>
        /// From this section on, many members drop the Id ending from their names as well, and each
        /// such value equals its name exactly.
        /// </summary>
        public static string TaskCellFlagIcon = "TaskCellFlagIcon";
        public static string TaskCellUnreadIcon = "TaskCellUnreadIcon";
        /// <summary>
        /// "TaskCellTitleLabel" starts with the const value "TaskCellTitle" defined on the Tasks
        /// page.
        /// </summary>
        public static string TaskCellTitleLabel = "TaskCellTitleLabel";
        public static string TaskCellTypeIcon = "TaskCellTypeIcon";
        public static string TaskCellTypeLabel = "TaskCellTypeLabel";
        public static string TaskCellDueDateIcon = "TaskCellDueDateIcon";
        /// <summary>
        /// "TaskCellDueDatePassedLabel" and "TaskCellDueDateIcon" share "TaskCellDueDate" and then
        /// split.
        /// </summary>
        public static string TaskCellDueDatePassedLabel = "TaskCellDueDatePassedLabel";
        public static string TaskCellFromIcon = "TaskCellFromIcon";
        public static string TaskCellFromLabel = "TaskCellFromLabel";
        /// <summary>
        /// The subtask label has no matching icon in this block, unlike the from, comments and
        /// department labels.
        /// </summary>
        public static string TaskCellSubtaskLabel = "TaskCellSubtaskLabel";
        public static string TaskCellCommentsIcon = "TaskCellCommentsIcon";
        public static string TaskCellCommentsLabel = "TaskCellCommentsLabel";
        public static string TaskCellDepartmentIcon = "TaskCellDepartmentIcon";
        /// <summary>
        /// The department icon and label pair ends the block; like the others, each value equals
        /// its member name.
        /// </summary>
        public static string TaskCellDepartmentLabel = "TaskCellDepartmentLabel";

        // ReportingLocationTaskLayout
        public static string ReportingLocationTaskCellPercentLabel = "ReportingLocationTaskCellPercentLabel";
        /// <summary>
        /// Each ReportingLocationTaskCell value is "ReportingLocation" followed by the matching
        /// TaskCell value, so a Contains match on "TaskCellFlagIcon" also hits
        /// "ReportingLocationTaskCellFlagIcon". This set adds a percent label and a status icon
        /// that TaskCell lacks.
        /// </summary>
        public static string ReportingLocationTaskCellDeferredIcon = "ReportingLocationTaskCellDeferredIcon";
        public static string ReportingLocationTaskCellFlagIcon = "ReportingLocationTaskCellFlagIcon";
        public static string ReportingLocationTaskCellUnreadIcon = "ReportingLocationTaskCellUnreadIcon";
        public static string ReportingLocationTaskCellTitleLabel = "ReportingLocationTaskCellTitleLabel";
        public static string ReportingLocationTaskCellTypeIcon = "ReportingLocationTaskCellTypeIcon";
        public static string ReportingLocationTaskCellTypeLabel = "ReportingLocationTaskCellTypeLabel";
        public static string ReportingLocationTaskCellDueDateIcon = "ReportingLocationTaskCellDueDateIcon";
        public static string ReportingLocationTaskCellDueDatePassedLabel = "ReportingLocationTaskCellDueDatePassedLabel";
        public static string ReportingLocationTaskCellFromIcon = "ReportingLocationTaskCellFromIcon";
        public static string ReportingLocationTaskCellFromLabel = "ReportingLocationTaskCellFromLabel";
        public static string ReportingLocationTaskCellSubtaskLabel = "ReportingLocationTaskCellSubtaskLabel";
        public static string ReportingLocationTaskCellCommentsIcon = "ReportingLocationTaskCellCommentsIcon";
        public static string ReportingLocationTaskCellCommentsLabel = "ReportingLocationTaskCellCommentsLabel";
        /// <summary>
        /// The status icon has no counterpart among the TaskCell values, so it exists only in the
        /// ReportingLocation form.
        /// </summary>
        public static string ReportingLocationTaskCellStatusIcon = "ReportingLocationTaskCellStatusIcon";
        public static string ReportingLocationTaskCellDepartmentIcon = "ReportingLocationTaskCellDepartmentIcon";
        public static string ReportingLocationTaskCellDepartmentLabel = "ReportingLocationTaskCellDepartmentLabel";
        
        // Task View
        public static string TaskViewListGroupHeaderLabelId = "TaskViewListGroupHeaderLabel";
        /// <summary>
        /// "TaskViewReportingListGroupHeaderLabel" inserts "Reporting" after "TaskView", so it does
        /// not start with "TaskViewListGroupHeaderLabel".
        /// </summary>
        public static string TaskViewReportingListGroupHeaderLabelId = "TaskViewReportingListGroupHeaderLabel";
        /// <summary>
        /// "TaskViewPage" begins this value and the filter label and search view values in the next
        /// section.
        /// </summary>
        public static string TaskViewPageNameLabelId = "TaskViewPageNameLabel";

        // TaskViewPage
        public static string TaskViewPageFilterLabelId = "TaskViewPageFilterLabel";
        /// <summary>
        /// The page search view value sits under the same "TaskViewPage" start as the filter label.
        /// </summary>
        public static string TaskViewPageSearchViewId = "TaskViewPageSearchView";

        // TeskOptionsView
        public static string TaskViewOptionsResetButtonId = "TaskViewOptionsResetButton";
        /// <summary>
        /// The reset and apply values end in "Button", as their ButtonId member names do before
        /// "Id".
        /// </summary>
        public static string TaskViewOptionsApplyButtonId = "TaskViewOptionsApplyButton";
        
        /// <summary>
        /// string.Format(TaskViewOptionsPanelId, "Location") yields "TaskViewOptionsLocationPanel",
        /// identical to this value, so the fixed member and the formatted mask name the same
        /// string.
        /// </summary>
        public static string TaskViewOptionsLocationPanelId = "TaskViewOptionsLocationPanel";
        
        /// <summary>
        /// string.Format(TaskViewOptionsDropDownId, "DueDate") produces
        /// "TaskViewOptionsDueDateDropDown", the same value as this member.
        /// </summary>
        public static string TaskViewOptionsDueDateDropDownId = "TaskViewOptionsDueDateDropDown";
        /// <summary>
        /// With "Archive" as its argument the panel mask yields this same value,
        /// "TaskViewOptionsArchivePanel".
        /// </summary>
        public static string TaskViewOptionsArchivePanelId = "TaskViewOptionsArchivePanel";

        /// <summary>
        /// The archive start and end date tags both begin with the archive panel's
        /// "TaskViewOptionsArchive" but not with the whole panel value.
        /// </summary>
        public static string TaskViewOptionsArchiveStartDateTagId = "TaskViewOptionsArchiveStartDateTag";
        public static string TaskViewOptionsArchiveEndDateTagId = "TaskViewOptionsArchiveEndDateTag";
        
        // Dynamic panels like TaskViewOptionsClientPanel, TaskViewOptionsStatusPanel etc.
        public static string TaskViewOptionsPanelId = "TaskViewOptions{0}Panel";
        
        // Dynamic lists like TaskViewOptionsClientDropDown, TaskViewOptionsStatusDropDown etc.
        public static string TaskViewOptionsDropDownId = "TaskViewOptions{0}DropDown";
        
        // Settings Page
        public static string SettingsUserRolesLabelId = "SettingsUserRolesLabel";
        /// <summary>
        /// The settings values pair a caption label with a value label for location, device
        /// location, timezone and language, each being the member name minus "Id".
        /// </summary>
        public static string SettingsLocationLabelId = "SettingsLocationLabel";
        /// <summary>
        /// The user image and user name values share "SettingsUser"; the roles label above,
        /// "SettingsUserRolesLabel", shares it too.
        /// </summary>
        public static string SettingsUserImageId = "SettingsUserImage";
        public static string SettingsUserNameLabelId = "SettingsUserNameLabel";
        public static string SettingsLocationValueLabelId = "SettingsLocationValueLabel";
        /// <summary>
        /// "SettingsDeviceLocationLabel" does not contain "SettingsLocationLabel", since "Device"
        /// comes before "Location".
        /// </summary>
        public static string SettingsDeviceLocationLabelId = "SettingsDeviceLocationLabel";
        public static string SettingsDeviceLocationValueLabelId = "SettingsDeviceLocationValueLabel";
        public static string SettingsTimezoneLabelId = "SettingsTimezoneLabel";
        public static string SettingsTimezoneValueLabelId = "SettingsTimezoneValueLabel";
        public static string SettingsLanguageLabelId = "SettingsLanguageLabel";
        public static string SettingsLanguageValueLabelId = "SettingsLanguageValueLabel";
        /// <summary>
        /// The app version and server labels have no value label in this block.
        /// </summary>
        public static string SettingsAppVersionLabelId = "SettingsAppVersionLabel";
        public static string SettingsServerLabelId = "SettingsServerLabel";
        public static string SettingsMyPrimaryLocationPopoverId = "SettingsMyPrimaryLocationPopover";
        /// <summary>
        /// Both settings popover values end in "Popover", and the two share only "Settings" before
        /// the differing word.
        /// </summary>
        public static string SettingsNoLocationPopoverId = "SettingsNoLocationPopover";
        
        // Knowledge Base Page
        public static string KbListSearchPanelId = "KbListSearchPanel";
        /// <summary>
        /// "KbListListView" and "KbListListCell" share "KbListList"; the search panel and search
        /// list values share "KbListSearch".
        /// </summary>
        public static string KbListListViewId = "KbListListView";
        public static string KbListListCellId = "KbListListCell";
        /// <summary>
        /// "KbListNoDataLabel" is not a prefix of any other value here.
        /// </summary>
        public static string KbListNoDataLabelId = "KbListNoDataLabel";
        public static string KbListSearchListId = "KbListSearchList";
        /// <summary>
        /// The KbItem values start with "KbItem", not "KbList", so a prefix match on "KbList" does
        /// not take them.
        /// </summary>
        public static string KbItemIconId = "KbItemIcon";
        public static string KbItemTitleLabelId = "KbItemTitleLabel";
        public static string KbItemDetailLabelId = "KbItemDetailLabel";
        /// <summary>
        /// "KbListSearchGroupHeaderLabel" also starts with "KbListSearch", as the search panel and
        /// search list values do.
        /// </summary>
        public static string KbListSearchGroupHeaderLabelId = "KbListSearchGroupHeaderLabel";
        
        // KB List 
        public static string KbListChooseKbIconId = "KbListChooseKbIcon";
        /// <summary>
        /// The choose icon and label values share "KbListChooseKb" and differ in the last word.
        /// </summary>
        public static string KbListChooseKbLabelId = "KbListChooseKbLabel";
        
        // KB Articles List
        public static string KbArticlesListSearchViewId = "KbArticlesListSearchView";
        /// <summary>
        /// "KbArticles" begins the list and item values here, and "KbArticle", the start of the
        /// detail and section values below, is a prefix of every "KbArticles" value, so a prefix
        /// match on "KbArticle" takes all of them.
        /// </summary>
        public static string KbArticlesListKbTitleLabelId = "KbArticlesListKbTitleLabel";
        public static string KbArticlesListKbDescriptionLabelId = "KbArticlesListKbDescriptionLabel";
        public static string KbArticlesListNoDataIconId = "KbArticlesListNoDataIcon";
        /// <summary>
        /// The no-data icon and label values share "KbArticlesListNoData".
        /// </summary>
        public static string KbArticlesListNoDataLabelId = "KbArticlesListNoDataLabel";
        public static string KbArticlesListListViewId = "KbArticlesListListView";
        /// <summary>
        /// The item values start with "KbArticlesItem", so they stay apart from the
        /// "KbArticlesList" values.
        /// </summary>
        public static string KbArticlesItemUnreadImageId = "KbArticlesItemUnreadImage";
        public static string KbArticlesItemTitleLabelId = "KbArticlesItemTitleLabel";
        public static string KbArticlesItemDocumentImageId = "KbArticlesItemDocumentImage";
        /// <summary>
        /// The document and link image values differ only in the word before "Image".
        /// </summary>
        public static string KbArticlesItemLinkImageId = "KbArticlesItemLinkImage";
        public static string KbArticlesItemDetailLabelId = "KbArticlesItemDetailLabel";
        
        // KB Article Detail
        public static string KbArticleDetailHeaderImageId = "KbArticleDetailHeaderImage";
        /// <summary>
        /// "KbArticleDetailHeaderImage" is not a prefix of "KbArticleDetailHeaderLabel"; they split
        /// after "Header".
        /// </summary>
        public static string KbArticleDetailViewersLabelId = "KbArticleDetailViewersLabel";
        public static string KbArticleDetailKbNameLabelId = "KbArticleDetailKbNameLabel";
        public static string KbArticleDetailKbTitleLabelId = "KbArticleDetailKbTitleLabel";
        public static string KbArticleDetailNewsTitleLabelId = "KbArticleDetailNewsTitleLabel";
        public static string KbArticleDetailCreatorImageId = "KbArticleDetailCreatorImage";
        public static string KbArticleDetailCreatorLabelId = "KbArticleDetailCreatorLabel";
        public static string KbArticleDetailDateLabelId = "KbArticleDetailDateLabel";
        /// <summary>
        /// "KbArticleDetailNewsHeaderImage" differs from "KbArticleDetailNewsTitleLabel" after
        /// "News".
        /// </summary>
        public static string KbArticleDetailNewsHeaderImageId = "KbArticleDetailNewsHeaderImage";
        public static string KbArticleDetailHeaderLabelId = "KbArticleDetailHeaderLabel";
        /// <summary>
        /// The attachments count, item and dropdown values share "KbArticleDetailAttachments" and
        /// differ in the last word.
        /// </summary>
        public static string KbArticleDetailAttachmentsCountId = "KbArticleDetailAttachmentsCount";
        public static string KbArticleDetailAttachmentsItemId = "KbArticleDetailAttachmentsItem";
        public static string KbArticleDetailAttachmentsDropdownId = "KbArticleDetailAttachmentsDropdown";
        /// <summary>
        /// "KbArticleDetailCommentsDropdown" and "KbArticleDetailCommentsCount" share
        /// "KbArticleDetailComments".
        /// </summary>
        public static string KbArticleDetailCommentsDropdownId = "KbArticleDetailCommentsDropdown";
        public static string KbArticleDetailCommentsCountId = "KbArticleDetailCommentsCount";
        /// <summary>
        /// "KbArticleDetailNoCommentsLabel" does not start with "KbArticleDetailComments", since
        /// "No" comes first.
        /// </summary>
        public static string KbArticleDetailNoCommentsLabelId = "KbArticleDetailNoCommentsLabel";
        /// <summary>
        /// The add comment button value ends in "Button", as in the ticket detail add comment
        /// value.
        /// </summary>
        public static string KbArticleDetailAddCommentButtonId = "KbArticleDetailAddCommentButton";
        public static string KbArticleDetailCreatorPanelId = "KbArticleDetailCreatorPanel";
        /// <summary>
        /// The creator and date panel values end in "Panel"; "KbArticleDetailCreatorImage" and
        /// "KbArticleDetailCreatorLabel" above share "KbArticleDetailCreator" with the panel.
        /// </summary>
        public static string KbArticleDetailDatePanelId = "KbArticleDetailDatePanel";
        
        // KB Article Section
        public static string KbArticleSectionContentWebviewId = "KbArticleSectionContentWebview";
        /// <summary>
        /// "KbArticleSection" values also begin with "KbArticle", like the detail values.
        /// </summary>
        public static string KbArticleSectionTitleLabelId = "KbArticleSectionTitleLabel";
        /// <summary>
        /// The section activity indicator has its own value, separate from the common
        /// "ActivityIndicator".
        /// </summary>
        public static string KbArticleSectionActivityIndicatorId = "KbArticleSectionActivityIndicator";

        // KB Topics
        public static string KbTopicListSearchViewId = "KbTopicListSearchView";
        /// <summary>
        /// The topic list values start with "KbTopicList", and the title and description label
        /// values match the article list's pattern.
        /// </summary>
        public static string KbTopicListKbTitleLabelId = "KbTopicListKbTitleLabel";
        public static string KbTopicListKbDescriptionLabelId = "KbTopicListKbDescriptionLabel";
        public static string KbTopicListNoDataLabelId = "KbTopicListNoDataLabel";
        /// <summary>
        /// "KbTopicListFoldersListContainer" is the only value in this section ending in
        /// "Container".
        /// </summary>
        public static string KbTopicListFoldersListContainerId = "KbTopicListFoldersListContainer";
        
        // KB Topic Cell
        public static string KbTopicCellListDropdownId = "KbTopicCellListDropdown";
        /// <summary>
        /// "KbTopicCell" begins every value in this block, and "KbTopicCellArticle" begins the
        /// article sub-group below it.
        /// </summary>
        public static string KbTopicCellFolderIconId = "KbTopicCellFolderIcon";
        public static string KbTopicCellTitleLabelId = "KbTopicCellTitleLabel";
        public static string KbTopicCellDetailLabelId = "KbTopicCellDetailLabel";
        public static string KbTopicCellArrowImageId = "KbTopicCellArrowImage";
        /// <summary>
        /// The article unread image, title, detail and arrow values sit under "KbTopicCellArticle".
        /// </summary>
        public static string KbTopicCellArticleUnreadImageId = "KbTopicCellArticleUnreadImage";
        public static string KbTopicCellArticleTitleLabelId = "KbTopicCellArticleTitleLabel";
        public static string KbTopicCellArticleDetailLabelId = "KbTopicCellArticleDetailLabel";
        /// <summary>
        /// The value matches the member exactly minus "Id", "KbTopicCellArticleUArrowImage".
        /// </summary>
        public static string KbTopicCellArticleUArrowImageId = "KbTopicCellArticleUArrowImage";
        
        // News List
        public static string NewsListSearchViewId = "NewsListSearchView";
        /// <summary>
        /// The filter and category label values share "NewsList" and differ in the word before
        /// "Label".
        /// </summary>
        public static string NewsListFilterLabelId = "NewsListFilterLabel";
        public static string NewsListCategoryLabelId = "NewsListCategoryLabel";
        /// <summary>
        /// "NewsListListView" starts with "NewsList"; so does the header label value in the next
        /// section, "NewsListHeaderLabel".
        /// </summary>
        public static string NewsListListViewId = "NewsListListView";
        
        // News Cell
        public static string NewsCellImageId = "NewsCellImage";
        /// <summary>
        /// The News cell values start with "NewsCell" and come as icon or image and label pairs for
        /// creator, date, views and comments.
        /// </summary>
        public static string NewsCellCategoryLabelId = "NewsCellCategoryLabel";
        public static string NewsCellTitleLabelId = "NewsCellTitleLabel";
        public static string NewsCellDescriptionLabelId = "NewsCellDescriptionLabel";
        public static string NewsCellCreatorImageId = "NewsCellCreatorImage";
        public static string NewsCellCreatorLabelId = "NewsCellCreatorLabel";
        public static string NewsCellDateIconId = "NewsCellDateIcon";
        /// <summary>
        /// The date icon and date label values share "NewsCellDate".
        /// </summary>
        public static string NewsCellDateLabelId = "NewsCellDateLabel";
        public static string NewsCellViewsIconId = "NewsCellViewsIcon";
        /// <summary>
        /// "NewsCellViewsCountLabel" and "NewsCellCommentsCountLabel" end in "CountLabel".
        /// </summary>
        public static string NewsCellViewsCountLabelId = "NewsCellViewsCountLabel";
        public static string NewsCellCommentsIconId = "NewsCellCommentsIcon";
        public static string NewsCellCommentsCountLabelId = "NewsCellCommentsCountLabel";
        
        // News List Header
        public static string NewsListHeaderLabelId = "NewsListHeaderLabel";
        
        // News Filter
        public static string NewsFilterHeaderId = "NewsFilterHeader";
        /// <summary>
        /// The updated, keywords and creator panel values all end in "Panel" after "NewsFilter".
        /// </summary>
        public static string NewsFilterUpdatedPanelId = "NewsFilterUpdatedPanel";
        public static string NewsFilterKeywordsPanelId = "NewsFilterKeywordsPanel";
        public static string NewsFilterCreatorPanelId = "NewsFilterCreatorPanel";
        /// <summary>
        /// The reset and apply button values pair up as they do in the other filter sections.
        /// </summary>
        public static string NewsFilterResetButtonId = "NewsFilterResetButton";
        public static string NewsFilterApplyButtonId = "NewsFilterApplyButton";
        
        // UseBy Inspection
        public static string UseByInspectionChecklistSubheaderId = "UseByInspectionChecklistSubheader";
        /// <summary>
        /// "UseByInspection" begins every value in this block.
        /// </summary>
        public static string UseByInspectionPercentGraphId = "UseByInspectionPercentGraph";
        public static string UseByInspectionPercentLabelId = "UseByInspectionPercentLabel";
        public static string UseByInspectionDueTitleLabelId = "UseByInspectionDueTitleLabel";
        /// <summary>
        /// "UseByInspectionInspectedPanel" and "UseByInspectionDuePanel" are distinct from the
        /// inspected subheader and list values, which share "UseByInspectionInspected".
        /// </summary>
        public static string UseByInspectionInspectedPanelId = "UseByInspectionInspectedPanel";
        public static string UseByInspectionDuePanelId = "UseByInspectionDuePanel";
        public static string UseByInspectionCategoriesSubheaderId = "UseByInspectionCategoriesSubheader";
        /// <summary>
        /// "UseByInspectionCategoriesList" begins all the categories item values below it.
        /// </summary>
        public static string UseByInspectionCategoriesListId = "UseByInspectionCategoriesList";
        public static string UseByInspectionCategoriesItemStatusIconId = "UseByInspectionCategoriesItemStatusIcon";
        public static string UseByInspectionCategoriesItemNameLabelId = "UseByInspectionCategoriesItemNameLabel";
        public static string UseByInspectionCategoriesItemDetailLabelId = "UseByInspectionCategoriesItemDetailLabel";
        /// <summary>
        /// "UseByInspectionCategoriesItemArrowIcon" closes the categories item group.
        /// </summary>
        public static string UseByInspectionCategoriesItemArrowIconId = "UseByInspectionCategoriesItemArrowIcon";
        public static string UseByInspectionInspectedSubheaderId = "UseByInspectionInspectedSubheader";
        /// <summary>
        /// "UseByInspectionInspectedList" begins all the inspected item values below.
        /// </summary>
        public static string UseByInspectionInspectedListId = "UseByInspectionInspectedList";
        public static string UseByInspectionInspectedItemNameLabelId = "UseByInspectionInspectedItemNameLabel";
        public static string UseByInspectionInspectedItemCountLabelId = "UseByInspectionInspectedItemCountLabel";
        /// <summary>
        /// The value repeats "Inspected" twice, once in "InspectedItem" and once in
        /// "InspectedText".
        /// </summary>
        public static string UseByInspectionInspectedItemInspectedTextIconId = "UseByInspectionInspectedItemInspectedTextIcon";
        public static string UseByInspectionInspectedItemInspectedTextLabelId = "UseByInspectionInspectedItemInspectedTextLabel";
        public static string UseByInspectionInspectedItemDateIconId = "UseByInspectionInspectedItemDateIcon";
        public static string UseByInspectionInspectedItemDateLabelId = "UseByInspectionInspectedItemDateLabel";
        /// <summary>
        /// The unchecked and checked icons differ only in "Un", so
        /// "UseByInspectionInspectedItemCheckedIcon" is not a prefix of the unchecked one.
        /// </summary>
        public static string UseByInspectionInspectedItemUncheckedIconId = "UseByInspectionInspectedItemUncheckedIcon";
        public static string UseByInspectionInspectedItemCheckedIconId = "UseByInspectionInspectedItemCheckedIcon";
        /// <summary>
        /// This inspection activity indicator differs from the common "ActivityIndicator" and the
        /// KB section one.
        /// </summary>
        public static string UseByInspectionActivityIndicatorId = "UseByInspectionActivityIndicator";
        public static string UseByInspectionAddedProductsSubheaderId = "UseByInspectionAddedProductsSubheader";
        /// <summary>
        /// "UseByInspectionAddedProductsList" begins "UseByInspectionAddedProductsItemRemoveLabel".
        /// </summary>
        public static string UseByInspectionAddedProductsListId = "UseByInspectionAddedProductsList";
        public static string UseByInspectionAddedProductsItemRemoveLabelId = "UseByInspectionAddedProductsItemRemoveLabel";
        /// <summary>
        /// The submit button value is the last inspection value.
        /// </summary>
        public static string UseByInspectionSubmitButtonId = "UseByInspectionSubmitButton";
        
        // UseByInspection Secondary Actions
        public static string UseByInspectionSecondaryActionsPopupId = "UseByInspectionSecondaryActionsPopup";
        /// <summary>
        /// The inspection's secondary actions value ends in "Popup", while the checklist's ends in
        /// "Popover".
        /// </summary>
        public static string UseByInspectionSecondaryActionsItemLabelId = "UseByInspectionSecondaryActionsItemLabel";
        
        // UseBy Checklist
        public static string UseByChecklistCategoryPercentLabelId = "UseByChecklistCategoryPercentLabel";
        /// <summary>
        /// "UseByChecklistCategory" begins the percent, name, detail and graph values.
        /// </summary>
        public static string UseByChecklistCategoryNameLabelId = "UseByChecklistCategoryNameLabel";
        public static string UseByChecklistCategoryDetailLabelId = "UseByChecklistCategoryDetailLabel";
        /// <summary>
        /// The percent graph value mirrors the inspection's "UseByInspectionPercentGraph" with
        /// "UseByChecklistCategory" in front.
        /// </summary>
        public static string UseByChecklistCategoryPercentGraphId = "UseByChecklistCategoryPercentGraph";
        public static string UseByChecklistProductListId = "UseByChecklistProductList";
        /// <summary>
        /// The product item subheader and sort icon values begin with "UseByChecklistProductItem".
        /// </summary>
        public static string UseByChecklistProductItemSubheaderId = "UseByChecklistProductItemSubheader";
        public static string UseByChecklistProductItemSortIconId = "UseByChecklistProductItemSortIcon";
        /// <summary>
        /// The previous, list and next button values share "UseByChecklist" and end in "Button".
        /// </summary>
        public static string UseByChecklistPreviousCategoryButtonId = "UseByChecklistPreviousCategoryButton";
        public static string UseByChecklistCategoriesListButtonId = "UseByChecklistCategoriesListButton";
        public static string UseByChecklistNextCategoryButtonId = "UseByChecklistNextCategoryButton";
        
        // UseByChecklist Secondary Actions menu
        public static string UseByChecklistSecondaryActionsPopoverId = "UseByChecklistSecondaryActionsPopover";
        /// <summary>
        /// The checklist secondary actions item label value starts with the popover value's
        /// "UseByChecklistSecondaryActions".
        /// </summary>
        public static string UseByChecklistSecondaryActionsItemLabelId = "UseByChecklistSecondaryActionsItemLabel";
        
        // UseByChecklist Sorting menu
        public static string UseByChecklistSortingPopoverId = "UseByChecklistSortingPopover";
        /// <summary>
        /// The value spells "UnChecked" with a capital C, as the member does, unlike "Unchecked" in
        /// most other values; case-sensitive matching must use this casing.
        /// </summary>
        public static string UseByChecklistSortingNameUnCheckedIconId = "UseByChecklistSortingNameUnCheckedIcon";
        public static string UseByChecklistSortingNameCheckedIconId = "UseByChecklistSortingNameCheckedIcon";
        public static string UseByChecklistSortingNameLabelId = "UseByChecklistSortingNameLabel";
        /// <summary>
        /// The code sorting entries repeat the name entries' pattern with "Code" in place of
        /// "Name".
        /// </summary>
        public static string UseByChecklistSortingCodeUnCheckedIconId = "UseByChecklistSortingCodeUnCheckedIcon";
        public static string UseByChecklistSortingCodeCheckedIconId = "UseByChecklistSortingCodeCheckedIcon";
        public static string UseByChecklistSortingCodeLabelId = "UseByChecklistSortingCodeLabel";
        
        // UseByChecklist Categories Menu
        public static string UseByChecklistCategoriesMenuPopupId = "UseByChecklistCategoriesMenuPopup";
        /// <summary>
        /// The menu item button and image values start with "UseByChecklistCategoriesMenuItem".
        /// </summary>
        public static string UseByChecklistCategoriesMenuItemButtonId = "UseByChecklistCategoriesMenuItemButton";
        public static string UseByChecklistCategoriesMenuItemImageId = "UseByChecklistCategoriesMenuItemImage";

        // UseBy Product Cell
        public static string UseByProductCellCodeLabelId = "UseByProductCellCodeLabel";
        /// <summary>
        /// "UseByProductCell" begins every value in this block, and the Tablet ones insert "Tablet"
        /// after it.
        /// </summary>
        public static string UseByProductCellNameLabelId = "UseByProductCellNameLabel";
        public static string UseByProductCellInspectedIconId = "UseByProductCellInspectedIcon";
        public static string UseByProductCellInspectedLabelId = "UseByProductCellInspectedLabel";
        /// <summary>
        /// "UseByProductCellDateLabel" and "UseByProductCellDateValueLabel" share
        /// "UseByProductCellDate"; neither is a prefix of the other.
        /// </summary>
        public static string UseByProductCellDateLabelId = "UseByProductCellDateLabel";
        public static string UseByProductCellDateValueLabelId = "UseByProductCellDateValueLabel";
        public static string UseByProductCellPrimaryActionButtonId = "UseByProductCellPrimaryActionButton";
        public static string UseByProductCellSecondaryActionButtonId = "UseByProductCellSecondaryActionButton";
        /// <summary>
        /// The tablet set has UseByDate and UseBy labels and lacks the DateLabel and DateValueLabel
        /// pair.
        /// </summary>
        public static string UseByProductCellTabletUseByDateLabelId = "UseByProductCellTabletUseByDateLabel";
        public static string UseByProductCellTabletUseByLabelId = "UseByProductCellTabletUseByLabel";
        /// <summary>
        /// "UseByProductCellCodeLabel" is not a prefix of "UseByProductCellTabletCodeLabel", since
        /// "Tablet" comes first.
        /// </summary>
        public static string UseByProductCellTabletCodeLabelId = "UseByProductCellTabletCodeLabel";
        public static string UseByProductCellTabletNameLabelId = "UseByProductCellTabletNameLabel";
        public static string UseByProductCellTabletInspectedIconId = "UseByProductCellTabletInspectedIcon";
        public static string UseByProductCellTabletInspectedLabelId = "UseByProductCellTabletInspectedLabel";
        /// <summary>
        /// The tablet primary and secondary action button values mirror the plain ones with
        /// "Tablet" inserted.
        /// </summary>
        public static string UseByProductCellTabletPrimaryActionButtonId = "UseByProductCellTabletPrimaryActionButton";
        public static string UseByProductCellTabletSecondaryActionButtonId = "UseByProductCellTabletSecondaryActionButton";
        
        // UseBy Product Calendar
        public static string UseByCalendarNewDateLabelId = "UseByCalendarNewDateLabel";
        /// <summary>
        /// The calendar values come as left button, date title, right button and calendar, the same
        /// shape as the StoreVisitComplete and DateSelector sections.
        /// </summary>
        public static string UseByCalendarLeftButtonId = "UseByCalendarLeftButton";
        public static string UseByCalendarDateTitleLabelId = "UseByCalendarDateTitleLabel";
        public static string UseByCalendarRightButtonId = "UseByCalendarRightButton";
        public static string UseByCalendarDateCalendarId = "UseByCalendarDateCalendar";
        /// <summary>
        /// "UseByCalendarNoDateButton" ends the use-by calendar group.
        /// </summary>
        public static string UseByCalendarNoDateButtonId = "UseByCalendarNoDateButton";
        
        // Create Ticket
        public static string CreateTicketTitleEntryId = "CreateTicketTitleEntry";
        /// <summary>
        /// "CreateTicket" begins every value in this block, and the title and description values
        /// follow the Entry and Editor endings seen elsewhere.
        /// </summary>
        public static string CreateTicketDescriptionEditorId = "CreateTicketDescriptionEditor";
        public static string CreateTicketPhotoCarouselId = "CreateTicketPhotoCarousel";
        public static string CreateTicketLocationSubheaderId = "CreateTicketLocationSubheader";
        /// <summary>
        /// Location, from, for, category and priority each come as a label and tag pair.
        /// </summary>
        public static string CreateTicketLocationLabelId = "CreateTicketLocationLabel";
        public static string CreateTicketLocationTagId = "CreateTicketLocationTag";
        public static string CreateTicketFromLabelId = "CreateTicketFromLabel";
        public static string CreateTicketFromTagId = "CreateTicketFromTag";
        /// <summary>
        /// "CreateTicketForLabel" and "CreateTicketFromLabel" share "CreateTicketF" and then split.
        /// </summary>
        public static string CreateTicketForLabelId = "CreateTicketForLabel";
        public static string CreateTicketForTagId = "CreateTicketForTag";
        /// <summary>
        /// The group tag has no matching label value.
        /// </summary>
        public static string CreateTicketGroupTagId = "CreateTicketGroupTag";
        public static string CreateTicketCategoryLabelId = "CreateTicketCategoryLabel";
        public static string CreateTicketCategoryTagId = "CreateTicketCategoryTag";
        public static string CreateTicketPriorityLabelId = "CreateTicketPriorityLabel";
        public static string CreateTicketPriorityTagId = "CreateTicketPriorityTag";
        /// <summary>
        /// The warning icon value sits with the two more-information labels, which share
        /// "CreateTicketMoreInformation".
        /// </summary>
        public static string CreateTicketWarningIconId = "CreateTicketWarningIcon";
        public static string CreateTicketMoreInformationRequiredLabelId = "CreateTicketMoreInformationRequiredLabel";
        /// <summary>
        /// "CreateTicketMoreInformationLabel" is not a prefix of
        /// "CreateTicketMoreInformationRequiredLabel".
        /// </summary>
        public static string CreateTicketMoreInformationLabelId = "CreateTicketMoreInformationLabel";
        /// <summary>
        /// The priorities popup values use "Priorities" while the label and tag use "Priority";
        /// "CreateTicketPriorit" begins all of them.
        /// </summary>
        public static string CreateTicketPrioritiesPopupListId = "CreateTicketPrioritiesPopupList";
        public static string CreateTicketPrioritiesPopupItemUncheckedIconId = "CreateTicketPrioritiesPopupItemUncheckedIcon";
        /// <summary>
        /// The unchecked and checked icon values differ only in "Un", as with the other checked
        /// pairs.
        /// </summary>
        public static string CreateTicketPrioritiesPopupItemCheckedIconId = "CreateTicketPrioritiesPopupItemCheckedIcon";
        public static string CreateTicketPrioritiesPopupItemNameLabelId = "CreateTicketPrioritiesPopupItemNameLabel";
        
        // Ticket Detail
        public static string TicketDetailStatusIconId = "TicketDetailStatusIcon";
        /// <summary>
        /// "TicketDetail" begins every value in this block.
        /// </summary>
        public static string TicketDetailStatusNameLabelId = "TicketDetailStatusNameLabel";
        public static string TicketDetailNumberLabelId = "TicketDetailNumberLabel";
        public static string TicketDetailTitleLabelId = "TicketDetailTitleLabel";
        /// <summary>
        /// "TicketDetailGroup" begins the short name view, label and name label; the full detail
        /// group values start with "TicketFullDetail" and do not contain "TicketDetail".
        /// </summary>
        public static string TicketDetailGroupShortNameViewId = "TicketDetailGroupShortNameView";
        public static string TicketDetailGroupLabelId = "TicketDetailGroupLabel";
        public static string TicketDetailGroupNameLabelId = "TicketDetailGroupNameLabel";
        public static string TicketDetailAssignedLabelId = "TicketDetailAssignedLabel";
        /// <summary>
        /// The resolution and resolved value triples share "TicketDetailResol" and then split.
        /// </summary>
        public static string TicketDetailResolutionIconId = "TicketDetailResolutionIcon";
        public static string TicketDetailResolutionLabelId = "TicketDetailResolutionLabel";
        public static string TicketDetailResolutionDateLabelId = "TicketDetailResolutionDateLabel";
        public static string TicketDetailResolvedIconId = "TicketDetailResolvedIcon";
        public static string TicketDetailResolvedLabelId = "TicketDetailResolvedLabel";
        public static string TicketDetailResolvedDateLabelId = "TicketDetailResolvedDateLabel";
        /// <summary>
        /// The priority icon, label and value label share "TicketDetailPriority".
        /// </summary>
        public static string TicketDetailPriorityIconId = "TicketDetailPriorityIcon";
        public static string TicketDetailPriorityLabelId = "TicketDetailPriorityLabel";
        public static string TicketDetailPriorityValueLabelId = "TicketDetailPriorityValueLabel";
        public static string TicketDetailDescriptionViewId = "TicketDetailDescriptionView";
        /// <summary>
        /// The more info and full detail panel values differ in the middle word.
        /// </summary>
        public static string TicketDetailMoreInfoPanelId = "TicketDetailMoreInfoPanel";
        public static string TicketDetailFullDetailPanelId = "TicketDetailFullDetailPanel";
        /// <summary>
        /// "TicketDetailAttachmentDropdown" begins the header, list and item values below it, so a
        /// prefix match on it takes the whole group.
        /// </summary>
        public static string TicketDetailAttachmentDropdownId = "TicketDetailAttachmentDropdown";
        public static string TicketDetailAttachmentDropdownHeaderId = "TicketDetailAttachmentDropdownHeader";
        public static string TicketDetailAttachmentDropdownListId = "TicketDetailAttachmentDropdownList";
        public static string TicketDetailAttachmentDropdownItemImageId = "TicketDetailAttachmentDropdownItemImage";
        /// <summary>
        /// The item activity indicator value is distinct from the other activity indicator values.
        /// </summary>
        public static string TicketDetailAttachmentDropdownItemActivityIndicatorId = "TicketDetailAttachmentDropdownItemActivityIndicator";
        public static string TicketDetailAttachmentDropdownItemNameId = "TicketDetailAttachmentDropdownItemName";
        public static string TicketDetailAttachmentDropdownItemArrowIconId = "TicketDetailAttachmentDropdownItemArrowIcon";
        /// <summary>
        /// "TicketDetailCommentPanel" and "TicketDetailNoCommentLabel" do not share a prefix beyond
        /// "TicketDetail".
        /// </summary>
        public static string TicketDetailCommentPanelId = "TicketDetailCommentPanel";
        public static string TicketDetailNoCommentLabelId = "TicketDetailNoCommentLabel";
        public static string TicketDetailAddCommentButtonId = "TicketDetailAddCommentButton";
        /// <summary>
        /// "TicketDetailTimeDropdown" begins the header, footer, list and item values, but not
        /// "TicketDetailAddTimeButton".
        /// </summary>
        public static string TicketDetailTimeDropdownId = "TicketDetailTimeDropdown";
        public static string TicketDetailTimeDropdownHeaderId = "TicketDetailTimeDropdownHeader";
        public static string TicketDetailTimeDropdownFooterId = "TicketDetailTimeDropdownFooter";
        public static string TicketDetailAddTimeButtonId = "TicketDetailAddTimeButton";
        public static string TicketDetailTimeDropdownListId = "TicketDetailTimeDropdownList";
        public static string TicketDetailTimeDropdownItemUserImageId = "TicketDetailTimeDropdownItemUserImage";
        public static string TicketDetailTimeDropdownItemUserNameLabelId = "TicketDetailTimeDropdownItemUserNameLabel";
        /// <summary>
        /// The item time label value ends the time dropdown group.
        /// </summary>
        public static string TicketDetailTimeDropdownItemTimeLabelId = "TicketDetailTimeDropdownItemTimeLabel";
        /// <summary>
        /// "TicketDetailFollowersDropdown" begins every followers value below it.
        /// </summary>
        public static string TicketDetailFollowersDropdownId = "TicketDetailFollowersDropdown";
        public static string TicketDetailFollowersDropdownHeaderId = "TicketDetailFollowersDropdownHeader";
        public static string TicketDetailFollowersDropdownFooterId = "TicketDetailFollowersDropdownFooter";
        /// <summary>
        /// The add follower button value starts with the dropdown value, unlike the time section's
        /// add button.
        /// </summary>
        public static string TicketDetailFollowersDropdownAddFollowerButtonId = "TicketDetailFollowersDropdownAddFollowerButton";
        public static string TicketDetailFollowersDropdownListId = "TicketDetailFollowersDropdownList";
        public static string TicketDetailFollowersDropdownItemUserImageId = "TicketDetailFollowersDropdownItemUserImage";
        public static string TicketDetailFollowersDropdownItemUserNameLabelId = "TicketDetailFollowersDropdownItemUserNameLabel";
        /// <summary>
        /// The close image value sits under "TicketDetailFollowersDropdownItem".
        /// </summary>
        public static string TicketDetailFollowersDropdownItemCloseImageId = "TicketDetailFollowersDropdownItemCloseImage";
        public static string TicketDetailTasksPanelId = "TicketDetailTasksPanel";
        /// <summary>
        /// The action button value is the last TicketDetail value.
        /// </summary>
        public static string TicketDetailActionButtonId = "TicketDetailActionButton";
        
        // Ticket Full Detail
        public static string TicketFullDetailHeaderId = "TicketFullDetailHeader";
        /// <summary>
        /// "TicketFullDetail" begins every value in this block.
        /// </summary>
        public static string TicketFullDetailDatesAndPriorityLabelId = "TicketFullDetailDatesAndPriorityLabel";
        /// <summary>
        /// "TicketFullDetailRespond" begins the respond triple and the responded-on and
        /// responded-in triples.
        /// </summary>
        public static string TicketFullDetailRespondIconId = "TicketFullDetailRespondIcon";
        public static string TicketFullDetailRespondLabelId = "TicketFullDetailRespondLabel";
        public static string TicketFullDetailRespondDateLabelId = "TicketFullDetailRespondDateLabel";
        /// <summary>
        /// The responded-on triple has a gray icon, while the respond triple has a plain icon.
        /// </summary>
        public static string TicketFullDetailRespondedGrayIconId = "TicketFullDetailRespondedGrayIcon";
        public static string TicketFullDetailRespondedOnLabelId = "TicketFullDetailRespondedOnLabel";
        public static string TicketFullDetailRespondedOnDateLabelId = "TicketFullDetailRespondedOnDateLabel";
        public static string TicketFullDetailResolutionIconId = "TicketFullDetailResolutionIcon";
        public static string TicketFullDetailResolutionDueLabelId = "TicketFullDetailResolutionDueLabel";
        public static string TicketFullDetailResolutionDueDateLabelId = "TicketFullDetailResolutionDueDateLabel";
        /// <summary>
        /// "TicketFullDetailRespondedIn" shares "TicketFullDetailResponded" with "RespondedOn".
        /// </summary>
        public static string TicketFullDetailRespondedInIconId = "TicketFullDetailRespondedInIcon";
        public static string TicketFullDetailRespondedInLabelId = "TicketFullDetailRespondedInLabel";
        public static string TicketFullDetailRespondedInDateLabelId = "TicketFullDetailRespondedInDateLabel";
        /// <summary>
        /// The resolved triple ends in "TimeLabel" rather than "DateLabel".
        /// </summary>
        public static string TicketFullDetailResolvedIconId = "TicketFullDetailResolvedIcon";
        public static string TicketFullDetailResolvedOnLabelId = "TicketFullDetailResolvedOnLabel";
        public static string TicketFullDetailResolvedTimeLabelId = "TicketFullDetailResolvedTimeLabel";
        public static string TicketFullDetailCreatedIconId = "TicketFullDetailCreatedIcon";
        /// <summary>
        /// Most rows here come as icon or image, caption label and value label, each named after
        /// the row word.
        /// </summary>
        public static string TicketFullDetailCreatedLabelId = "TicketFullDetailCreatedLabel";
        public static string TicketFullDetailCreatedDateLabelId = "TicketFullDetailCreatedDateLabel";
        public static string TicketFullDetailClosedIconId = "TicketFullDetailClosedIcon";
        public static string TicketFullDetailClosedLabelId = "TicketFullDetailClosedLabel";
        public static string TicketFullDetailClosedDateLabelId = "TicketFullDetailClosedDateLabel";
        public static string TicketFullDetailPriorityIconId = "TicketFullDetailPriorityIcon";
        public static string TicketFullDetailPriorityLabelId = "TicketFullDetailPriorityLabel";
        public static string TicketFullDetailPriorityValueLabelId = "TicketFullDetailPriorityValueLabel";
        /// <summary>
        /// The people label has no icon.
        /// </summary>
        public static string TicketFullDetailPeopleLabelId = "TicketFullDetailPeopleLabel";
        public static string TicketFullDetailAssignedImageId = "TicketFullDetailAssignedImage";
        public static string TicketFullDetailAssignedLabelId = "TicketFullDetailAssignedLabel";
        public static string TicketFullDetailAssignedValueLabelId = "TicketFullDetailAssignedValueLabel";
        /// <summary>
        /// The pencil button value is the only one here ending in "Button".
        /// </summary>
        public static string TicketFullDetailAssignedPencilButtonId = "TicketFullDetailAssignedPencilButton";
        /// <summary>
        /// The group values start "TicketFullDetailGroup".
        /// </summary>
        public static string TicketFullDetailGroupShortNameViewId = "TicketFullDetailGroupShortNameView";
        public static string TicketFullDetailGroupLabelId = "TicketFullDetailGroupLabel";
        public static string TicketFullDetailGroupNameLabelId = "TicketFullDetailGroupNameLabel";
        /// <summary>
        /// The requester triple has an image, a label and a name label.
        /// </summary>
        public static string TicketFullDetailRequesterImageId = "TicketFullDetailRequesterImage";
        public static string TicketFullDetailRequesterLabelId = "TicketFullDetailRequesterLabel";
        public static string TicketFullDetailRequesterNameLabelId = "TicketFullDetailRequesterNameLabel";
        /// <summary>
        /// The location and category triples share the icon, label and name label shape.
        /// </summary>
        public static string TicketFullDetailLocationIconId = "TicketFullDetailLocationIcon";
        public static string TicketFullDetailLocationLabelId = "TicketFullDetailLocationLabel";
        public static string TicketFullDetailLocationNameLabelId = "TicketFullDetailLocationNameLabel";
        public static string TicketFullDetailCategoryIconId = "TicketFullDetailCategoryIcon";
        public static string TicketFullDetailCategoryLabelId = "TicketFullDetailCategoryLabel";
        public static string TicketFullDetailCategoryNameLabelId = "TicketFullDetailCategoryNameLabel";

        // Ticket List
        public static string TicketListGroupFilterLabelId = "TicketListGroupFilterLabel";
        public static string TicketListTicketFilterLabelId = "TicketListTicketFilterLabel";
        /// <summary>
        /// The search panel and list view values have no "Item" part, unlike the item values below.
        /// </summary>
        public static string TicketListSearchPanelId = "TicketListSearchPanel";
        public static string TicketListListViewId = "TicketListListView";
        /// <summary>
        /// "TicketListItem" begins every item value below.
        /// </summary>
        public static string TicketListItemNameLabelId = "TicketListItemNameLabel";
        public static string TicketListItemByLabelId = "TicketListItemByLabel";
        /// <summary>
        /// "TicketListItemByLabel" is not a prefix of "TicketListItemByNameLabel".
        /// </summary>
        public static string TicketListItemByNameLabelId = "TicketListItemByNameLabel";
        public static string TicketListItemAgentLabelId = "TicketListItemAgentLabel";
        public static string TicketListItemAgentNameLabelId = "TicketListItemAgentNameLabel";
        /// <summary>
        /// The unassigned label value is separate from the agent labels.
        /// </summary>
        public static string TicketListItemUnassignedLabelId = "TicketListItemUnassignedLabel";
        /// <summary>
        /// The respond icon and due label values differ from the resolve icon and resolution due
        /// label pair after "TicketListItemRes".
        /// </summary>
        public static string TicketListItemRespondIconId = "TicketListItemRespondIcon";
        public static string TicketListItemDueLabelId = "TicketListItemDueLabel";
        public static string TicketListItemResolveIconId = "TicketListItemResolveIcon";
        public static string TicketListItemResolutionDueLabelId = "TicketListItemResolutionDueLabel";
        public static string TicketListItemTypeIconId = "TicketListItemTypeIcon";
        public static string TicketListItemLocationNameLabelId = "TicketListItemLocationNameLabel";
        /// <summary>
        /// The personal label and task number label values share "TicketListItem".
        /// </summary>
        public static string TicketListItemPersonalLabelId = "TicketListItemPersonalLabel";
        public static string TicketListItemTaskNumberLabelId = "TicketListItemTaskNumberLabel";
        public static string TicketListItemStatusIconId = "TicketListItemStatusIcon";
        /// <summary>
        /// The create button value is inside the "TicketListItem" group by its start.
        /// </summary>
        public static string TicketListItemCreateButtonId = "TicketListItemCreateButton";
        
        // Ticket Filter
        public static string TicketFilterHeaderId = "TicketFilterHeader";
        /// <summary>
        /// "TicketFilterAvailableSubHeader" spells "SubHeader" with a capital H.
        /// </summary>
        public static string TicketFilterAvailableSubHeaderId = "TicketFilterAvailableSubHeader";
        /// <summary>
        /// "TicketFilterStatusDropdown" begins "TicketFilterStatusDropdownHeader".
        /// </summary>
        public static string TicketFilterStatusDropdownId = "TicketFilterStatusDropdown";
        public static string TicketFilterStatusDropdownHeaderId = "TicketFilterStatusDropdownHeader";
        public static string TicketFilterStatusItemNameLabelId = "TicketFilterStatusItemNameLabel";
        /// <summary>
        /// "TicketFilterReportingLocationPanel" does not start with "TicketFilterLocationPanel".
        /// </summary>
        public static string TicketFilterLocationPanelId = "TicketFilterLocationPanel";
        public static string TicketFilterReportingLocationPanelId = "TicketFilterReportingLocationPanel";
        public static string TicketFilterSupportGroupPanelId = "TicketFilterSupportGroupPanel";
        /// <summary>
        /// Reset and apply button values pair up in the filter sections here as well.
        /// </summary>
        public static string TicketFilterResetButtonId = "TicketFilterResetButton";
        public static string TicketFilterApplyButtonId = "TicketFilterApplyButton";
        
        // Ticket Sort
        public static string TicketSortItemDescChosenIconId = "TicketSortItemDescChosenIcon";
        /// <summary>
        /// "TicketSortItemDescIcon" and "TicketSortItemDescChosenIcon" share "TicketSortItemDesc"
        /// and then split.
        /// </summary>
        public static string TicketSortItemDescIconId = "TicketSortItemDescIcon";
        public static string TicketSortItemAscChosenIconId = "TicketSortItemAscChosenIcon";
        public static string TicketSortItemAscIconId = "TicketSortItemAscIcon";
        public static string TicketSortItemTitleLabelId = "TicketSortItemTitleLabel";
        /// <summary>
        /// The list view, desc, asc and top values do not include "Item".
        /// </summary>
        public static string TicketSortListViewId = "TicketSortListView";
        public static string TicketSortDescLabelId = "TicketSortDescLabel";
        /// <summary>
        /// "TicketSortDescIcon" and "TicketSortItemDescIcon" differ by the "Item" part.
        /// </summary>
        public static string TicketSortDescIconId = "TicketSortDescIcon";
        public static string TicketSortAscLabelId = "TicketSortAscLabel";
        public static string TicketSortAscIconId = "TicketSortAscIcon";
        public static string TicketSortTopLabelId = "TicketSortTopLabel";
        /// <summary>
        /// The header value ends the sort block.
        /// </summary>
        public static string TicketSortHeaderId = "TicketSortHeader";
        
        // CustomForms
        public static string CustomFormsHeaderViewId = "CustomFormsHeaderView";
        /// <summary>
        /// "CustomForms" begins most values in this block; "PreviousAnswersHeader" at its end does
        /// not.
        /// </summary>
        public static string CustomFormsListId = "CustomFormsList";
        /// <summary>
        /// The read-only alert label value is distinct from the other label values.
        /// </summary>
        public static string CustomFormsReadOnlyAlertLabelId = "CustomFormsReadOnlyAlertLabel";
        public static string CustomFormsSectionMenuContainerId = "CustomFormsSectionMenuContainer";
        /// <summary>
        /// The done and sections button values end in "Button".
        /// </summary>
        public static string CustomFormsDoneButtonId = "CustomFormsDoneButton";
        public static string CustomFormsSectionsButtonId = "CustomFormsSectionsButton";
        public static string CustomFormsSectionMenuListId = "CustomFormsSectionMenuList";
        /// <summary>
        /// "CustomFormsSectionMenuItem" begins the name button, completed label, fields label and
        /// completed icon values.
        /// </summary>
        public static string CustomFormsSectionMenuItemNameButtonId = "CustomFormsSectionMenuItemNameButton";
        public static string CustomFormsSectionMenuItemCompletedLabelId = "CustomFormsSectionMenuItemCompletedLabel";
        public static string CustomFormsSectionMenuItemFieldsLabelId = "CustomFormsSectionMenuItemFieldsLabel";
        public static string CustomFormsSectionMenuItemCompletedIconId = "CustomFormsSectionMenuItemCompletedIcon";
        /// <summary>
        /// The field-type blocks (SingleLine, Selector, SectionBreak, NumberLine, MultiLine, Date,
        /// Attachment) each start their values with the type name after "CustomForms".
        /// </summary>
        public static string CustomFormsSingleLineTitleLabelId = "CustomFormsSingleLineTitleLabel";
        public static string CustomFormsSingleLineDescriptionLabelId = "CustomFormsSingleLineDescriptionLabel";
        public static string CustomFormsSingleLineRequiredLabelId = "CustomFormsSingleLineRequiredLabel";
        /// <summary>
        /// The single-line value entry ends in "Entry", like the number line value entry.
        /// </summary>
        public static string CustomFormsSingleLineValueEntryId = "CustomFormsSingleLineValueEntry";
        /// <summary>
        /// The warning icon and label values belong only to the single-line block.
        /// </summary>
        public static string CustomFormsSingleLineWarningIconId = "CustomFormsSingleLineWarningIcon";
        public static string CustomFormsSingleLineWarningLabelId = "CustomFormsSingleLineWarningLabel";
        /// <summary>
        /// The Selector block adds a help label and item values to the title, description and
        /// required labels.
        /// </summary>
        public static string CustomFormsSelectorTitleLabelId = "CustomFormsSelectorTitleLabel";
        public static string CustomFormsSelectorDescriptionLabelId = "CustomFormsSelectorDescriptionLabel";
        public static string CustomFormsSelectorRequiredLabelId = "CustomFormsSelectorRequiredLabel";
        public static string CustomFormsSelectorHelpLabelId = "CustomFormsSelectorHelpLabel";
        public static string CustomFormsSelectorItemsListId = "CustomFormsSelectorItemsList";
        /// <summary>
        /// The unchecked and checked item icons differ only in "Un".
        /// </summary>
        public static string CustomFormsSelectorItemUncheckedIconId = "CustomFormsSelectorItemUncheckedIcon";
        public static string CustomFormsSelectorItemCheckedIconId = "CustomFormsSelectorItemCheckedIcon";
        public static string CustomFormsSelectorItemNameLabelId = "CustomFormsSelectorItemNameLabel";
        /// <summary>
        /// The section break block has only title and description labels.
        /// </summary>
        public static string CustomFormsSectionBreakTitleLabelId = "CustomFormsSectionBreakTitleLabel";
        public static string CustomFormsSectionBreakDescriptionLabelId = "CustomFormsSectionBreakDescriptionLabel";
        public static string CustomFormsNumberLineTitleLabelId = "CustomFormsNumberLineTitleLabel";
        public static string CustomFormsNumberLineDescriptionLabelId = "CustomFormsNumberLineDescriptionLabel";
        public static string CustomFormsNumberLineRequiredLabelId = "CustomFormsNumberLineRequiredLabel";
        /// <summary>
        /// "CustomFormsNumberLineValueEntry" follows the single-line pattern.
        /// </summary>
        public static string CustomFormsNumberLineValueEntryId = "CustomFormsNumberLineValueEntry";
        public static string CustomFormsMultiLineTitleLabelId = "CustomFormsMultiLineTitleLabel";
        public static string CustomFormsMultiLineDescriptionLabelId = "CustomFormsMultiLineDescriptionLabel";
        public static string CustomFormsMultiLineRequiredLabelId = "CustomFormsMultiLineRequiredLabel";
        /// <summary>
        /// The multi-line value ends in "Editor" instead of "Entry".
        /// </summary>
        public static string CustomFormsMultiLineValueEditorId = "CustomFormsMultiLineValueEditor";
        /// <summary>
        /// The header title and description labels start with "CustomFormsHeader", as
        /// "CustomFormsHeaderView" does.
        /// </summary>
        public static string CustomFormsHeaderTitleLabelId = "CustomFormsHeaderTitleLabel";
        public static string CustomFormsHeaderDescriptionLabelId = "CustomFormsHeaderDescriptionLabel";
        /// <summary>
        /// "CustomFormsHeaderScore" begins the score label, score value label and NA label.
        /// </summary>
        public static string CustomFormsHeaderScoreLabelId = "CustomFormsHeaderScoreLabel";
        public static string CustomFormsHeaderScoreValueLabelId = "CustomFormsHeaderScoreValueLabel";
        public static string CustomFormsHeaderScoreNaLabelId = "CustomFormsHeaderScoreNaLabel";
        /// <summary>
        /// The date block's value label ends in "ValueLabel".
        /// </summary>
        public static string CustomFormsDateTitleLabelId = "CustomFormsDateTitleLabel";
        public static string CustomFormsDateDescriptionLabelId = "CustomFormsDateDescriptionLabel";
        public static string CustomFormsDateRequiredLabelId = "CustomFormsDateRequiredLabel";
        public static string CustomFormsDateValueLabelId = "CustomFormsDateValueLabel";
        /// <summary>
        /// The attachment block has a help label and a photos view.
        /// </summary>
        public static string CustomFormsAttachmentTitleLabelId = "CustomFormsAttachmentTitleLabel";
        public static string CustomFormsAttachmentDescriptionLabelId = "CustomFormsAttachmentDescriptionLabel";
        public static string CustomFormsAttachmentRequiredLabelId = "CustomFormsAttachmentRequiredLabel";
        public static string CustomFormsAttachmentHelpLabelId = "CustomFormsAttachmentHelpLabel";
        public static string CustomFormsAttachmentPhotosViewId = "CustomFormsAttachmentPhotosView";
        /// <summary>
        /// The comment, task and attachment buttons share "CustomFormsField".
        /// </summary>
        public static string CustomFormsFieldCommentButtonId = "CustomFormsFieldCommentButton";
        public static string CustomFormsFieldTaskButtonId = "CustomFormsFieldTaskButton";
        public static string CustomFormsFieldAttachmentButtonId = "CustomFormsFieldAttachmentButton";
        /// <summary>
        /// The SOP and answers labels share "CustomFormsField".
        /// </summary>
        public static string CustomFormsFieldSopLabelId = "CustomFormsFieldSopLabel";
        public static string CustomFormsFieldAnswersLabelId = "CustomFormsFieldAnswersLabel";
        /// <summary>
        /// "CustomFormsCreate" begins the create-form values.
        /// </summary>
        public static string CustomFormsCreateTitleHeaderId = "CustomFormsCreateTitleHeader";
        public static string CustomFormsCreateAlreadyAddedHeaderId = "CustomFormsCreateAlreadyAddedHeader";
        public static string CustomFormsCreateFieldsListId = "CustomFormsCreateFieldsList";
        public static string CustomFormsCreateFieldItemPanelId = "CustomFormsCreateFieldItemPanel";
        public static string CustomFormsCreateAddQuestionHeaderId = "CustomFormsCreateAddQuestionHeader";
        public static string CustomFormsCreateAddFieldLabelId = "CustomFormsCreateAddFieldLabel";
        /// <summary>
        /// The single-line and number field tag values follow "CustomFormsCreateAdd".
        /// </summary>
        public static string CustomFormsCreateAddSingleLineTagId = "CustomFormsCreateAddSingleLineTag";
        public static string CustomFormsCreateAddNumberFieldTagId = "CustomFormsCreateAddNumberFieldTag";
        public static string CustomFormsCreateAddQuestionTitleEntryId = "CustomFormsCreateAddQuestionTitleEntry";
        /// <summary>
        /// "CustomFormsCreateAddQuestionDefaultEntry" is not a prefix of
        /// "CustomFormsCreateAddQuestionDefaultNumberEntry".
        /// </summary>
        public static string CustomFormsCreateAddQuestionDefaultEntryId = "CustomFormsCreateAddQuestionDefaultEntry";
        public static string CustomFormsCreateAddQuestionDefaultNumberEntryId = "CustomFormsCreateAddQuestionDefaultNumberEntry";
        /// <summary>
        /// The required switch and label values share "CustomFormsCreateAddQuestionRequired".
        /// </summary>
        public static string CustomFormsCreateAddQuestionRequiredSwitchId = "CustomFormsCreateAddQuestionRequiredSwitch";
        public static string CustomFormsCreateAddQuestionRequiredLabelId = "CustomFormsCreateAddQuestionRequiredLabel";
        /// <summary>
        /// The save button value ends in "SaveButton", so a suffix match on "SaveButton" would take
        /// it.
        /// </summary>
        public static string CustomFormsCreateAddQuestionSaveButtonId = "CustomFormsCreateAddQuestionSaveButton";
        /// <summary>
        /// This value has no "CustomForms" start.
        /// </summary>
        public static string PreviousAnswersHeaderId = "PreviousAnswersHeader";
        
        // Comments
        public static string CommentsHeaderId = "CommentsHeader";
        /// <summary>
        /// "CommentsList" begins the container and item values.
        /// </summary>
        public static string CommentsListContainerId = "CommentsListContainer";
        public static string CommentsListItemUserPanelId = "CommentsListItemUserPanel";
        /// <summary>
        /// The private and option icon values share "CommentsListItem".
        /// </summary>
        public static string CommentsListItemPrivateIconId = "CommentsListItemPrivateIcon";
        public static string CommentsListItemOptionIconId = "CommentsListItemOptionIcon";
        public static string CommentsListItemAnnotationLabelId = "CommentsListItemAnnotationLabel";
        public static string CommentsListItemTextViewId = "CommentsListItemTextView";
        /// <summary>
        /// The photo block value ends in "Block".
        /// </summary>
        public static string CommentsListItemPhotoBlockId = "CommentsListItemPhotoBlock";
        public static string CommentsCreateButtonId = "CommentsCreateButton";
        /// <summary>
        /// The actions popover list and item label share "CommentsActionsPopover".
        /// </summary>
        public static string CommentsActionsPopoverListId = "CommentsActionsPopoverList";
        public static string CommentsActionsPopoverItemLabelId = "CommentsActionsPopoverItemLabel";
        /// <summary>
        /// The NewComment values start with "NewComment", not "Comments".
        /// </summary>
        public static string NewCommentTextEditorId = "NewCommentTextEditor";
        public static string NewCommentPhotoCarouselId = "NewCommentPhotoCarousel";
        public static string NewCommentPhotoButtonId = "NewCommentPhotoButton";
        /// <summary>
        /// The notify, public and email buttons end in "Button" after "NewComment".
        /// </summary>
        public static string NewCommentNotifyButtonId = "NewCommentNotifyButton";
        public static string NewCommentPublicButtonId = "NewCommentPublicButton";
        public static string NewCommentEmailButtonId = "NewCommentEmailButton";

        // ActivityFeed
        public static string ActivityFeedListId = "ActivityFeedList";
        /// <summary>
        /// "ActivityFeedItem" begins the image, notification label and time label values.
        /// </summary>
        public static string ActivityFeedItemImageId = "ActivityFeedItemImage";
        public static string ActivityFeedItemNotificationLabelId = "ActivityFeedItemNotificationLabel";
        public static string ActivityFeedItemTimeLabelId = "ActivityFeedItemTimeLabel";

        // StoreVisitCalendar
        public static string StoreVisitCompleteDescriptionLabelId = "StoreVisitCompleteDescriptionLabel";
        /// <summary>
        /// The StoreVisitComplete values have the left button, date label, right button and
        /// calendar shape.
        /// </summary>
        public static string StoreVisitCompleteLeftButtonId = "StoreVisitCompleteLeftButton";
        public static string StoreVisitCompleteDateLabelId = "StoreVisitCompleteDateLabel";
        public static string StoreVisitCompleteRightButtonId = "StoreVisitCompleteRightButton";
        public static string StoreVisitCompleteCalendarId = "StoreVisitCompleteCalendar";
        /// <summary>
        /// "StoreVisitCompleteButton" is not a prefix of the other values here.
        /// </summary>
        public static string StoreVisitCompleteButtonId = "StoreVisitCompleteButton";

        // StoreVisitCreate
        public static string CreateStoreVisitDetailsHeaderId = "CreateStoreVisitDetailsHeader";
        /// <summary>
        /// "CreateStoreVisit" begins every value in this block.
        /// </summary>
        public static string CreateStoreVisitTypeLabelId = "CreateStoreVisitTypeLabel";
        public static string CreateStoreVisitTypeTagId = "CreateStoreVisitTypeTag";
        public static string CreateStoreVisitLocationLabelId = "CreateStoreVisitLocationLabel";
        public static string CreateStoreVisitLocationTagId = "CreateStoreVisitLocationTag";
        public static string CreateStoreVisitConductorHeaderId = "CreateStoreVisitConductorHeader";
        /// <summary>
        /// The conductor label, user tag and role tag share "CreateStoreVisitConductor".
        /// </summary>
        public static string CreateStoreVisitConductorLabelId = "CreateStoreVisitConductorLabel";
        public static string CreateStoreVisitConductorUserTagId = "CreateStoreVisitConductorUserTag";
        public static string CreateStoreVisitConductorRoleTagId = "CreateStoreVisitConductorRoleTag";
        public static string CreateStoreVisitForLabelId = "CreateStoreVisitForLabel";
        /// <summary>
        /// "CreateStoreVisitConduct" begins these selected tags and the conductor values, so a
        /// prefix match on it takes both groups.
        /// </summary>
        public static string CreateStoreVisitConductSelectedUserTagId = "CreateStoreVisitConductSelectedUserTag";
        public static string CreateStoreVisitConductSelectedRoleTagId = "CreateStoreVisitConductSelectedRoleTag";
        public static string CreateStoreVisitReceiverHeaderId = "CreateStoreVisitReceiverHeader";
        /// <summary>
        /// The receiver values follow the conductor pattern with "Receiver".
        /// </summary>
        public static string CreateStoreVisitReceiverTypeLabelId = "CreateStoreVisitReceiverTypeLabel";
        public static string CreateStoreVisitReceiverUserTagId = "CreateStoreVisitReceiverUserTag";
        public static string CreateStoreVisitReceiverRoleTagId = "CreateStoreVisitReceiverRoleTag";
        public static string CreateStoreVisitReceiverForLabelId = "CreateStoreVisitReceiverForLabel";
        /// <summary>
        /// The receiver selected tags share "CreateStoreVisitReceiverSelected".
        /// </summary>
        public static string CreateStoreVisitReceiverSelectedUserTagId = "CreateStoreVisitReceiverSelectedUserTag";
        public static string CreateStoreVisitReceiverSelectedRoleTagId = "CreateStoreVisitReceiverSelectedRoleTag";
        public static string CreateStoreVisitOtherHeaderId = "CreateStoreVisitOtherHeader";
        /// <summary>
        /// The time frame and schedule date labels are distinct.
        /// </summary>
        public static string CreateStoreVisitTimeFrameLabelId = "CreateStoreVisitTimeFrameLabel";
        public static string CreateStoreVisitScheduleDateLabelId = "CreateStoreVisitScheduleDateLabel";
        /// <summary>
        /// The schedule date unchecked and checked icon values differ by "Un".
        /// </summary>
        public static string CreateStoreVisitScheduleDateUncheckedIconId = "CreateStoreVisitScheduleDateUncheckedIcon";
        public static string CreateStoreVisitScheduleDateCheckedIconId = "CreateStoreVisitScheduleDateCheckedIcon";
        /// <summary>
        /// The "now" label and icons share "CreateStoreVisitNow".
        /// </summary>
        public static string CreateStoreVisitNowLabelId = "CreateStoreVisitNowLabel";
        public static string CreateStoreVisitNowUncheckedIconId = "CreateStoreVisitNowUncheckedIcon";
        public static string CreateStoreVisitNowCheckedIconId = "CreateStoreVisitNowCheckedIcon";
        /// <summary>
        /// "CreateStoreVisitDateLabel" is not a prefix of "CreateStoreVisitDateRequiredLabel" or
        /// "CreateStoreVisitDateValueLabel".
        /// </summary>
        public static string CreateStoreVisitDateLabelId = "CreateStoreVisitDateLabel";
        public static string CreateStoreVisitDateRequiredLabelId = "CreateStoreVisitDateRequiredLabel";
        public static string CreateStoreVisitDateValueLabelId = "CreateStoreVisitDateValueLabel";
        /// <summary>
        /// The self visit values share "CreateStoreVisitSelfVisit".
        /// </summary>
        public static string CreateStoreVisitSelfVisitIconId = "CreateStoreVisitSelfVisitIcon";
        public static string CreateStoreVisitSelfVisitLabelId = "CreateStoreVisitSelfVisitLabel";
        public static string CreateStoreVisitSelfVisitLockIconId = "CreateStoreVisitSelfVisitLockIcon";
        public static string CreateStoreVisitSelfVisitPracticeLabelId = "CreateStoreVisitSelfVisitPracticeLabel";
        public static string CreateStoreVisitSelfVisitSwitchId = "CreateStoreVisitSelfVisitSwitch";
        /// <summary>
        /// The private values share "CreateStoreVisitPrivate".
        /// </summary>
        public static string CreateStoreVisitPrivateIconId = "CreateStoreVisitPrivateIcon";
        public static string CreateStoreVisitPrivateLabelId = "CreateStoreVisitPrivateLabel";
        public static string CreateStoreVisitPrivateLockIconId = "CreateStoreVisitPrivateLockIcon";
        public static string CreateStoreVisitPrivateNotInformedLabelId = "CreateStoreVisitPrivateNotInformedLabel";
        public static string CreateStoreVisitPrivateSwitchId = "CreateStoreVisitPrivateSwitch";

        // StoreVisitQuestionsSection
        public static string StoreVisitQuestionsSectionListId = "StoreVisitQuestionsSectionList";
        /// <summary>
        /// "StoreVisitQuestionsSection" begins the list and item values.
        /// </summary>
        public static string StoreVisitQuestionsSectionItemNameLabelId = "StoreVisitQuestionsSectionItemNameLabel";
        public static string StoreVisitQuestionsSectionItemStatusLabelId = "StoreVisitQuestionsSectionItemStatusLabel";
        public static string StoreVisitQuestionsSectionItemProgressBarId = "StoreVisitQuestionsSectionItemProgressBar";
        /// <summary>
        /// "StoreVisitQuestionsSectionItemScoreLabel" is not a prefix of
        /// "StoreVisitQuestionsSectionItemScoreNaLabel".
        /// </summary>
        public static string StoreVisitQuestionsSectionItemScoreLabelId = "StoreVisitQuestionsSectionItemScoreLabel";
        public static string StoreVisitQuestionsSectionItemScoreNaLabelId = "StoreVisitQuestionsSectionItemScoreNaLabel";
        /// <summary>
        /// The complete and reopen buttons share "StoreVisitQuestions".
        /// </summary>
        public static string StoreVisitQuestionsCompleteButtonId = "StoreVisitQuestionsCompleteButton";
        public static string StoreVisitQuestionsReopenButtonId = "StoreVisitQuestionsReopenButton";

        // StoreVisitList
        public static string StoreVisitListPopoverMenuId = "StoreVisitListPopoverMenu";
        /// <summary>
        /// The popover item values begin with "StoreVisitListPopover".
        /// </summary>
        public static string StoreVisitListPopoverItemSelectedIconId = "StoreVisitListPopoverItemSelectedIcon";
        public static string StoreVisitListPopoverItemTitleLabelId = "StoreVisitListPopoverItemTitleLabel";
        /// <summary>
        /// The view options and filter labels share "StoreVisitList".
        /// </summary>
        public static string StoreVisitListViewOptionsLabelId = "StoreVisitListViewOptionsLabel";
        public static string StoreVisitListFilterLabelId = "StoreVisitListFilterLabel";
        public static string StoreVisitListContainerId = "StoreVisitListContainer";
        public static string StoreVisitListHeaderLabelId = "StoreVisitListHeaderLabel";
        /// <summary>
        /// "StoreVisitListItem" begins the item values below and "StoreVisitListItemList" at the
        /// end.
        /// </summary>
        public static string StoreVisitListItemPercentLabelId = "StoreVisitListItemPercentLabel";
        /// <summary>
        /// The score and score NA values keep the trailing "Id", so they equal the member names
        /// exactly.
        /// </summary>
        public static string StoreVisitListItemScoreLabelId = "StoreVisitListItemScoreLabelId";
        public static string StoreVisitListItemScoreNaLabelId = "StoreVisitListItemScoreNaLabelId";
        /// <summary>
        /// The pending icon value follows the item pattern.
        /// </summary>
        public static string StoreVisitListItemPendingIconId = "StoreVisitListItemPendingIcon";
        public static string StoreVisitListItemNameLabelId = "StoreVisitListItemNameLabel";
        public static string StoreVisitListItemConductorLabelId = "StoreVisitListItemConductorLabel";
        public static string StoreVisitListItemLocationLabelId = "StoreVisitListItemLocationLabel";
        public static string StoreVisitListItemStatusIconId = "StoreVisitListItemStatusIcon";
        /// <summary>
        /// The create button value is separate from the item values.
        /// </summary>
        public static string StoreVisitListCreateButtonId = "StoreVisitListCreateButton";

        // StoreVisitFilter
        public static string StoreVisitFilterTitleHeaderId = "StoreVisitFilterTitleHeader";
        /// <summary>
        /// The conductor, date, type, location and self visit panels end in "Panel".
        /// </summary>
        public static string StoreVisitFilterConductorPanelId = "StoreVisitFilterConductorPanel";
        public static string StoreVisitFilterDatePanelId = "StoreVisitFilterDatePanel";
        public static string StoreVisitFilterTypePanelId = "StoreVisitFilterTypePanel";
        public static string StoreVisitFilterLocationPanelId = "StoreVisitFilterLocationPanel";
        /// <summary>
        /// The self visit panel value ends the panel run.
        /// </summary>
        public static string StoreVisitFilterSelfVisitPanelId = "StoreVisitFilterSelfVisitPanel";
        public static string StoreVisitFilterResetButtonId = "StoreVisitFilterResetButton";
        public static string StoreVisitFilterApplyButtonId = "StoreVisitFilterApplyButton";

        // StoreVisitSummary
        public static string StoreVisitSummaryStatusIconId = "StoreVisitSummaryStatusIcon";
        /// <summary>
        /// "StoreVisitSummary" begins every value in this block.
        /// </summary>
        public static string StoreVisitSummaryStatusLabelId = "StoreVisitSummaryStatusLabel";
        public static string StoreVisitSummaryNumberLabelId = "StoreVisitSummaryNumberLabel";
        /// <summary>
        /// The visit alert label and pending actions view share "StoreVisitSummary".
        /// </summary>
        public static string StoreVisitSummaryVisitAlertLabelId = "StoreVisitSummaryVisitAlertLabel";
        public static string StoreVisitSummaryPendingActionsViewId = "StoreVisitSummaryPendingActionsView";
        public static string StoreVisitSummaryTitleLabelId = "StoreVisitSummaryTitleLabel";
        /// <summary>
        /// "StoreVisitSummaryScoreValueLabel" and "StoreVisitSummaryScoreNaLabel" share
        /// "StoreVisitSummaryScore".
        /// </summary>
        public static string StoreVisitSummaryScoreValueLabelId = "StoreVisitSummaryScoreValueLabel";
        public static string StoreVisitSummaryScoreNaLabelId = "StoreVisitSummaryScoreNaLabel";
        public static string StoreVisitSummaryScoreLabelId = "StoreVisitSummaryScoreLabel";
        public static string StoreVisitSummaryPercentValueLabelId = "StoreVisitSummaryPercentValueLabel";
        public static string StoreVisitSummaryCompleteLabelId = "StoreVisitSummaryCompleteLabel";
        /// <summary>
        /// The questions, task, comment, type, conductor, receiver, location and date panels end in
        /// "Panel".
        /// </summary>
        public static string StoreVisitSummaryQuestionsPanelId = "StoreVisitSummaryQuestionsPanel";
        public static string StoreVisitSummaryTaskPanelId = "StoreVisitSummaryTaskPanel";
        public static string StoreVisitSummaryCommentPanelId = "StoreVisitSummaryCommentPanel";
        public static string StoreVisitSummaryTypePanelId = "StoreVisitSummaryTypePanel";
        public static string StoreVisitSummaryConductorPanelId = "StoreVisitSummaryConductorPanel";
        public static string StoreVisitSummaryReceiverPanelId = "StoreVisitSummaryReceiverPanel";
        public static string StoreVisitSummaryLocationPanelId = "StoreVisitSummaryLocationPanel";
        public static string StoreVisitSummaryDatePanelId = "StoreVisitSummaryDatePanel";
        /// <summary>
        /// The complete and conduct buttons share "StoreVisitSummary".
        /// </summary>
        public static string StoreVisitSummaryCompleteButtonId = "StoreVisitSummaryCompleteButton";
        public static string StoreVisitSummaryConductButtonId = "StoreVisitSummaryConductButton";

        // StoreVisitTasks
        public static string StoreVisitTasksListId = "StoreVisitTasksList";
        /// <summary>
        /// The unchecked, checked and pending icons share "StoreVisitTasksItem".
        /// </summary>
        public static string StoreVisitTasksItemUncheckedIconId = "StoreVisitTasksItemUncheckedIcon";
        public static string StoreVisitTasksItemCheckedIconId = "StoreVisitTasksItemCheckedIcon";
        public static string StoreVisitTasksItemPendingIconId = "StoreVisitTasksItemPendingIcon";
        public static string StoreVisitTasksItemTitleLabelId = "StoreVisitTasksItemTitleLabel";
        /// <summary>
        /// The to and assigned labels share "StoreVisitTasksItem".
        /// </summary>
        public static string StoreVisitTasksItemToLabelId = "StoreVisitTasksItemToLabel";
        public static string StoreVisitTasksItemAssignedLabelId = "StoreVisitTasksItemAssignedLabel";
        /// <summary>
        /// "StoreVisitTasksItemSectionLabel" is not a prefix of
        /// "StoreVisitTasksItemSectionNameLabel".
        /// </summary>
        public static string StoreVisitTasksItemSectionLabelId = "StoreVisitTasksItemSectionLabel";
        public static string StoreVisitTasksItemSectionNameLabelId = "StoreVisitTasksItemSectionNameLabel";
        public static string StoreVisitTasksItemDateIconId = "StoreVisitTasksItemDateIcon";
        /// <summary>
        /// The due passed label and date icon share "StoreVisitTasksItem".
        /// </summary>
        public static string StoreVisitTasksItemDuePassedLabelId = "StoreVisitTasksItemDuePassedLabel";
        public static string StoreVisitTasksItemStatusIconId = "StoreVisitTasksItemStatusIcon";
        /// <summary>
        /// The due date, delete and create buttons share "StoreVisitTasks".
        /// </summary>
        public static string StoreVisitTasksDueDateButtonId = "StoreVisitTasksDueDateButton";
        public static string StoreVisitTasksDeleteButtonId = "StoreVisitTasksDeleteButton";
        public static string StoreVisitTasksCreateButtonId = "StoreVisitTasksCreateButton";

        // StoreVisitQuestionTasks
        public static string StoreVisitQuestionTasksTitleHeaderId = "StoreVisitQuestionTasksTitleHeader";
        /// <summary>
        /// "StoreVisitQuestionTasks" begins every value in this block.
        /// </summary>
        public static string StoreVisitQuestionTasksListId = "StoreVisitQuestionTasksList";
        public static string StoreVisitQuestionTasksItemPendingIconId = "StoreVisitQuestionTasksItemPendingIcon";
        public static string StoreVisitQuestionTasksItemTitleLabelId = "StoreVisitQuestionTasksItemTitleLabel";
        public static string StoreVisitQuestionTasksItemDescriptionLabelId = "StoreVisitQuestionTasksItemDescriptionLabel";
        /// <summary>
        /// The assignee icon and label share "StoreVisitQuestionTasksItemAssignee".
        /// </summary>
        public static string StoreVisitQuestionTasksItemAssigneeIconId = "StoreVisitQuestionTasksItemAssigneeIcon";
        public static string StoreVisitQuestionTasksItemAssigneeLabelId = "StoreVisitQuestionTasksItemAssigneeLabel";
        public static string StoreVisitQuestionTasksItemDateIconId = "StoreVisitQuestionTasksItemDateIcon";
        public static string StoreVisitQuestionTasksItemDateLabelId = "StoreVisitQuestionTasksItemDateLabel";
        /// <summary>
        /// The create button value ends the block.
        /// </summary>
        public static string StoreVisitQuestionTasksCreateButtonId = "StoreVisitQuestionTasksCreateButton";

        // QuickWalkBegin
        public static string BeginQuickWalkHeaderId = "BeginQuickWalkHeader";
        /// <summary>
        /// "BeginQuickWalk" begins every value in this block.
        /// </summary>
        public static string BeginQuickWalkTitleEntryId = "BeginQuickWalkTitleEntry";
        public static string BeginQuickWalkDistributionHeaderId = "BeginQuickWalkDistributionHeader";
        public static string BeginQuickWalkTaskTypeLabelId = "BeginQuickWalkTaskTypeLabel";
        /// <summary>
        /// The select user and select role tags share "BeginQuickWalkSelect".
        /// </summary>
        public static string BeginQuickWalkSelectUserTagId = "BeginQuickWalkSelectUserTag";
        public static string BeginQuickWalkSelectRoleTagId = "BeginQuickWalkSelectRoleTag";
        public static string BeginQuickWalkUserChipsId = "BeginQuickWalkUserChips";
        public static string BeginQuickWalkLocationLabelId = "BeginQuickWalkLocationLabel";
        public static string BeginQuickWalkLocationTagId = "BeginQuickWalkLocationTag";
        /// <summary>
        /// The default assignee label and role tag share "BeginQuickWalk".
        /// </summary>
        public static string BeginQuickWalkDefaultAssigneeLabelId = "BeginQuickWalkDefaultAssigneeLabel";
        public static string BeginQuickWalkRoleTagId = "BeginQuickWalkRoleTag";
        public static string BeginQuickWalkNotificationHeaderId = "BeginQuickWalkNotificationHeader";
        /// <summary>
        /// The notify panels share "BeginQuickWalkNotify" and differ in the word before "Panel".
        /// </summary>
        public static string BeginQuickWalkNotifyAssigneePanelId = "BeginQuickWalkNotifyAssigneePanel";
        public static string BeginQuickWalkNotifyMePanelId = "BeginQuickWalkNotifyMePanel";
        public static string BeginQuickWalkNotifyOwnerPanelId = "BeginQuickWalkNotifyOwnerPanel";
        public static string BeginQuickWalkNotifyReceiverPanelId = "BeginQuickWalkNotifyReceiverPanel";
        public static string BeginQuickWalkNotifyOverduePanelId = "BeginQuickWalkNotifyOverduePanel";
        /// <summary>
        /// The nudge label and switch values share "BeginQuickWalk".
        /// </summary>
        public static string BeginQuickWalkNudgeLabelId = "BeginQuickWalkNudgeLabel";
        public static string BeginQuickWalkNotifyNudgeSwitchId = "BeginQuickWalkNotifyNudgeSwitch";
        public static string BeginQuickWalkFooterLabelId = "BeginQuickWalkFooterLabel";
        public static string BeginQuickWalkPhotoIconId = "BeginQuickWalkPhotoIcon";
        public static string BeginQuickWalkPhotoLabelId = "BeginQuickWalkPhotoLabel";
        public static string BeginQuickWalkTextIconId = "BeginQuickWalkTextIcon";
        /// <summary>
        /// The text label value matches the member name exactly minus "Id".
        /// </summary>
        public static string BeginQuickWalkPTextLabelId = "BeginQuickWalkPTextLabel";
        public static string BeginQuickWalkVoiceIconId = "BeginQuickWalkVoiceIcon";
        public static string BeginQuickWalkVoiceLabelId = "BeginQuickWalkVoiceLabel";
        /// <summary>
        /// The days picker and picker done button share "BeginQuickWalk".
        /// </summary>
        public static string BeginQuickWalkDaysPickerId = "BeginQuickWalkDaysPicker";
        public static string BeginQuickWalkPickerDoneButtonId = "BeginQuickWalkPickerDoneButton";
        /// <summary>
        /// The department tag and label share "BeginQuickWalkDepartment".
        /// </summary>
        public static string BeginQuickWalkDepartmentTagId = "BeginQuickWalkDepartmentTag";
        public static string BeginQuickWalkDepartmentLabelId = "BeginQuickWalkDepartmentLabel";

        // QuickWalkList
        public static string QuickWalkListFilterLabelId = "QuickWalkListFilterLabel";
        /// <summary>
        /// "QuickWalkList" begins every value in this block.
        /// </summary>
        public static string QuickWalkListSortLabelId = "QuickWalkListSortLabel";
        public static string QuickWalkListSearchViewId = "QuickWalkListSearchView";
        public static string QuickWalkListListViewId = "QuickWalkListListView";
        public static string QuickWalkListHeaderLabelId = "QuickWalkListHeaderLabel";
        /// <summary>
        /// The item values share "QuickWalkListItem".
        /// </summary>
        public static string QuickWalkListItemPercentLabelId = "QuickWalkListItemPercentLabel";
        public static string QuickWalkListItemPendingIconId = "QuickWalkListItemPendingIcon";
        public static string QuickWalkListItemTitleLabelId = "QuickWalkListItemTitleLabel";
        public static string QuickWalkListItemCreatorLabelId = "QuickWalkListItemCreatorLabel";
        public static string QuickWalkListItemCreatedLabelId = "QuickWalkListItemCreatedLabel";
        public static string QuickWalkListItemTaskLabelId = "QuickWalkListItemTaskLabel";
        public static string QuickWalkListItemStatusIconId = "QuickWalkListItemStatusIcon";
        /// <summary>
        /// The create button value ends the block.
        /// </summary>
        public static string QuickWalkListCreateButtonId = "QuickWalkListCreateButton";
        
        // CreateQuickWalkTask
        public static string CreateQuickWalkTaskListId = "CreateQuickWalkTaskList";
        /// <summary>
        /// "CreateQuickWalkTask" begins the list and item values.
        /// </summary>
        public static string CreateQuickWalkTaskItemImageId = "CreateQuickWalkTaskItemImage";
        public static string CreateQuickWalkTaskItemTitleLabelId = "CreateQuickWalkTaskItemTitleLabel";
        public static string CreateQuickWalkTaskItemDetailLabelId = "CreateQuickWalkTaskItemDetailLabel";
        public static string CreateQuickWalkTaskItemCloseIconId = "CreateQuickWalkTaskItemCloseIcon";
        /// <summary>
        /// The photo, text and voice image values share "CreateQuickWalk".
        /// </summary>
        public static string CreateQuickWalkPhotoImageId = "CreateQuickWalkPhotoImage";
        public static string CreateQuickWalkTextImageId = "CreateQuickWalkTextImage";
        public static string CreateQuickWalkVoiceImageId = "CreateQuickWalkVoiceImage";
        /// <summary>
        /// The create button value ends the block.
        /// </summary>
        public static string CreateQuickWalkCreateButtonId = "CreateQuickWalkCreateButton";
        
        // EditQuickWalkTask
        public static string EditQuickWalkTitleLabelId = "EditQuickWalkTitleLabel";
        /// <summary>
        /// The edit title label and entry share "EditQuickWalkTitle".
        /// </summary>
        public static string EditQuickWalkTitleEntryId = "EditQuickWalkTitleEntry";
        
        // FilterQuickWalk
        public static string FilterQuickWalkFilterHeaderId = "FilterQuickWalkFilterHeader";
        /// <summary>
        /// "FilterQuickWalk" begins every value in this block.
        /// </summary>
        public static string FilterQuickWalkAvailableFiltersHeaderId = "FilterQuickWalkAvailableFiltersHeader";
        public static string FilterQuickWalkLocationPanelId = "FilterQuickWalkLocationPanel";
        public static string FilterQuickWalkCreatedByPanelId = "FilterQuickWalkCreatedByPanel";
        /// <summary>
        /// The status dropdown value ends in "Dropdown".
        /// </summary>
        public static string FilterQuickWalkStatusDropdownId = "FilterQuickWalkStatusDropdown";
        public static string FilterQuickWalkResetButtonId = "FilterQuickWalkResetButton";
        public static string FilterQuickWalkApplyButtonId = "FilterQuickWalkApplyButton";
        
        // SummaryQuickWalkTask
        public static string SummaryQuickWalkTasksListId = "SummaryQuickWalkTasksList";
        /// <summary>
        /// "SummaryQuickWalk" begins every value in this block.
        /// </summary>
        public static string SummaryQuickWalkStatusIconId = "SummaryQuickWalkStatusIcon";
        public static string SummaryQuickWalkStatusLabelId = "SummaryQuickWalkStatusLabel";
        public static string SummaryQuickWalkNumberLabelId = "SummaryQuickWalkNumberLabel";
        /// <summary>
        /// The pending view and complete label share "SummaryQuickWalk".
        /// </summary>
        public static string SummaryQuickWalkPendingViewId = "SummaryQuickWalkPendingView";
        public static string SummaryQuickWalkCompleteLabelId = "SummaryQuickWalkCompleteLabel";
        public static string SummaryQuickWalkTitleLabelId = "SummaryQuickWalkTitleLabel";
        public static string SummaryQuickWalkTasksHeaderId = "SummaryQuickWalkTasksHeader";
        /// <summary>
        /// The no-tasks label value differs from the tasks header after "SummaryQuickWalk".
        /// </summary>
        public static string SummaryQuickWalkNoTasksLabelId = "SummaryQuickWalkNoTasksLabel";
        /// <summary>
        /// The item values share "SummaryQuickWalkItem".
        /// </summary>
        public static string SummaryQuickWalkItemDeferredIconId = "SummaryQuickWalkItemDeferredIcon";
        public static string SummaryQuickWalkItemTitleLabelId = "SummaryQuickWalkItemTitleLabel";
        public static string SummaryQuickWalkItemToLabelId = "SummaryQuickWalkItemToLabel";
        public static string SummaryQuickWalkItemAssigneeLabelId = "SummaryQuickWalkItemAssigneeLabel";
        public static string SummaryQuickWalkItemDateIconId = "SummaryQuickWalkItemDateIcon";
        public static string SummaryQuickWalkItemDateLabelId = "SummaryQuickWalkItemDateLabel";
        public static string SummaryQuickWalkItemStatusIconId = "SummaryQuickWalkItemStatusIcon";
        public static string SummaryQuickWalkItemRemoveLabelId = "SummaryQuickWalkItemRemoveLabel";
        /// <summary>
        /// The creator, location, date and submitted panels end in "Panel".
        /// </summary>
        public static string SummaryQuickWalkCreatorPanelId = "SummaryQuickWalkCreatorPanel";
        public static string SummaryQuickWalkLocationPanelId = "SummaryQuickWalkLocationPanel";
        public static string SummaryQuickWalkDatePanelId = "SummaryQuickWalkDatePanel";
        public static string SummaryQuickWalkSubmittedPanelId = "SummaryQuickWalkSubmittedPanel";
        /// <summary>
        /// The photo, text and voice buttons share "SummaryQuickWalk".
        /// </summary>
        public static string SummaryQuickWalkPhotoButtonId = "SummaryQuickWalkPhotoButton";
        public static string SummaryQuickWalkTextButtonId = "SummaryQuickWalkTextButton";
        public static string SummaryQuickWalkVoiceButtonId = "SummaryQuickWalkVoiceButton";
        /// <summary>
        /// The submit button value ends the block.
        /// </summary>
        public static string SummaryQuickWalkSubmitButtonId = "SummaryQuickWalkSubmitButton";

        // TextCreator
        public static string TextCreatorTitleLabelId = "TextCreatorTitleLabel";
        /// <summary>
        /// The TextCreator title, cancel and save values mirror the VoiceCreator ones.
        /// </summary>
        public static string TextCreatorCancelButtonId = "TextCreatorCancelButton";
        public static string TextCreatorSaveButtonId = "TextCreatorSaveButton";
        /// <summary>
        /// The text entry value ends in "Entry".
        /// </summary>
        public static string TextCreatorTextEntryId = "TextCreatorTextEntry";

        // VoiceCreator
        public static string VoiceCreatorTitleLabelId = "VoiceCreatorTitleLabel";
        /// <summary>
        /// The VoiceCreator cancel and save buttons mirror the TextCreator ones.
        /// </summary>
        public static string VoiceCreatorCancelButtonId = "VoiceCreatorCancelButton";
        public static string VoiceCreatorSaveButtonId = "VoiceCreatorSaveButton";
        /// <summary>
        /// The voice text editor value ends in "Editor".
        /// </summary>
        public static string VoiceCreatorTextEditorId = "VoiceCreatorTextEditor";
        public static string VoiceCreatorAnimationViewId = "VoiceCreatorAnimationView";

        // DateSelector
        public static string DateSelectorLeftButtonId = "DateSelectorLeftButton";
        /// <summary>
        /// "DateSelector" begins every value in this block.
        /// </summary>
        public static string DateSelectorTitleDateLabelId = "DateSelectorTitleDateLabel";
        public static string DateSelectorRightButtonId = "DateSelectorRightButton";
        public static string DateSelectorCalendarViewId = "DateSelectorCalendarView";
        /// <summary>
        /// The no-due and set-due button values share "DateSelector".
        /// </summary>
        public static string DateSelectorNoDueButtonId = "DateSelectorNoDueButton";
        public static string DateSelectorSetDueButtonId = "DateSelectorSetDueButton";
        public static string DateSelectorTimeDueLabelId = "DateSelectorTimeDueLabel";
        /// <summary>
        /// The time-due tag values share "DateSelectorTimeDue".
        /// </summary>
        public static string DateSelectorTimeDueEndOfDayTagId = "DateSelectorTimeDueEndOfDayTag";
        public static string DateSelectorTimeDueValueTagId = "DateSelectorTimeDueValueTag";

        // LocationSelector
        public static string LocationSelectorTagListId = "LocationSelectorTagList";
        /// <summary>
        /// The reporting switch and label share "LocationSelectorReporting".
        /// </summary>
        public static string LocationSelectorReportingSwitchId = "LocationSelectorReportingSwitch";
        public static string LocationSelectorReportingLabelId = "LocationSelectorReportingLabel";
        public static string LocationSelectorWithoutFilesSwitchId = "LocationSelectorWithoutFilesSwitch";
        public static string LocationSelectorWithoutFilesLabelId = "LocationSelectorWithoutFilesLabel";
        /// <summary>
        /// The search view and location list share "LocationSelector".
        /// </summary>
        public static string LocationSelectorSearchViewId = "LocationSelectorSearchView";
        public static string LocationSelectorLocationListId = "LocationSelectorLocationList";
        public static string LocationSelectorLocationItemNameLabelId = "LocationSelectorLocationItemNameLabel";
        /// <summary>
        /// The no-location label and remove button share "LocationSelector".
        /// </summary>
        public static string LocationSelectorLocationNoLocationLabelId = "LocationSelectorLocationNoLocationLabel";
        public static string LocationSelectorRemoveButtonId = "LocationSelectorRemoveButton";
        
        // Selectors
        
        // CommonSelector
        public static string CommonSelectorNotifyLabelId = "CommonSelectorNotifyLabel";
        /// <summary>
        /// "CommonSelector" begins every value in this block.
        /// </summary>
        public static string CommonSelectorNotifySwitchId = "CommonSelectorNotifySwitch";
        public static string CommonSelectorListViewId = "CommonSelectorListView";
        
        // MultipleSelector
        public static string MultipleSelectorSelectedItemsChipsId = "MultipleSelectorSelectedItemsChips";
        /// <summary>
        /// The remove button value shares "MultipleSelector" with the chips value.
        /// </summary>
        public static string MultipleSelectorRemoveButtonId = "MultipleSelectorRemoveButton";
        
        // SelectorCircleItem
        public static string SelectorCircleItemCircleViewId = "SelectorCircleItemCircleView";
        /// <summary>
        /// The selector item values start with "Selector" and the item kind.
        /// </summary>
        public static string SelectorCircleItemNameLabelId = "SelectorCircleItemNameLabel";

        // SelectorIconItem
        public static string SelectorIconItemIconId = "SelectorIconItemIcon";
        /// <summary>
        /// The icon item values share "SelectorIconItem".
        /// </summary>
        public static string SelectorIconItemNameLabelId = "SelectorIconItemNameLabel";
        
        // SelectorLabelItem
        public static string SelectorLabelItemNameLabelId = "SelectorLabelItemNameLabel";
        /// <summary>
        /// The label item values share "SelectorLabelItem".
        /// </summary>
        public static string SelectorLabelItemMarkIconId = "SelectorLabelItemMarkIcon";
        
        // SelectorLinkedItem
        public static string SelectorLinkedItemNameLabelId = "SelectorLinkedItemNameLabel";
        /// <summary>
        /// The linked item values share "SelectorLinkedItem".
        /// </summary>
        public static string SelectorLinkedItemStatusIconId = "SelectorLinkedItemStatusIcon";
        public static string SelectorLinkedItemConductorLabelId = "SelectorLinkedItemConductorLabel";
        public static string SelectorLinkedItemLocationLabelId = "SelectorLinkedItemLocationLabel";
        public static string SelectorLinkedItemDateLabelId = "SelectorLinkedItemDateLabel";
        
        // SelectorMarkedItem
        public static string SelectorMarkedItemNameLabelId = "SelectorMarkedItemNameLabel";
        /// <summary>
        /// The marked item values share "SelectorMarkedItem".
        /// </summary>
        public static string SelectorMarkedItemMarkedIconId = "SelectorMarkedItemMarkedIcon";
        
        // SelectorMultiMarkedItem
        public static string SelectorMultiMarkedItemNameLabelId = "SelectorMultiMarkedItemNameLabel";
        /// <summary>
        /// The multi-marked item values share "SelectorMultiMarkedItem".
        /// </summary>
        public static string SelectorMultiMarkedItemMarkedIconId = "SelectorMultiMarkedItemMarkedIcon";
        
        // SelectorTwoLinesItem
        public static string SelectorTwoLinesItemInfoLabelId = "SelectorTwoLinesItemInfoLabel";
        /// <summary>
        /// The two-lines item values share "SelectorTwoLinesItem".
        /// </summary>
        public static string SelectorTwoLinesItemNameLabelId = "SelectorTwoLinesItemNameLabel";

        // SelectorUseByItem
        public static string SelectorUseByItemCodeLabelId = "SelectorUseByItemCodeLabel";
        /// <summary>
        /// The use-by item values share "SelectorUseByItem".
        /// </summary>
        public static string SelectorUseByItemNameLabelId = "SelectorUseByItemNameLabel";
        public static string SelectorUseByItemMarkedIconId = "SelectorUseByItemMarkedIcon";
        
        // SelectorLocationTag view
        public static string SelectorLocationTagContentViewId = "SelectorLocationTagContentView";
        /// <summary>
        /// The location tag values share "SelectorLocationTag".
        /// </summary>
        public static string SelectorLocationTagNameLabelId = "SelectorLocationTagNameLabel";

        // Dashboard
        public static string DashboardTitleLabelId = "DashboardTitleLabel";
        /// <summary>
        /// "Dashboard" begins every value in this block.
        /// </summary>
        public static string DashboardLoaderLabelId = "DashboardLoaderLabel";
        public static string DashboardDescriptionLabelId = "DashboardDescriptionLabel";
        public static string DashboardSectionListId = "DashboardSectionList";
        /// <summary>
        /// The section item values share "DashboardSectionItem".
        /// </summary>
        public static string DashboardSectionItemCountLabelId = "DashboardSectionItemCountLabel";
        public static string DashboardSectionItemTitleLabelId = "DashboardSectionItemTitleLabel";
        public static string DashboardSectionItemSelectedIconId = "DashboardSectionItemSelectedIcon";
        /// <summary>
        /// The board list view and item button share "DashboardBoard".
        /// </summary>
        public static string DashboardBoardListViewId = "DashboardBoardListView";
        public static string DashboardBoardItemButtonId = "DashboardBoardItemButton";
        public static string DashboardStubBoardViewId = "DashboardStubBoardView";
        /// <summary>
        /// The landscape values share "DashboardLandscape".
        /// </summary>
        public static string DashboardLandscapeTitleLabelId = "DashboardLandscapeTitleLabel";
        public static string DashboardLandscapeCurrentBoardCountLabelId = "DashboardLandscapeCurrentBoardCountLabel";
        public static string DashboardLandscapeCurrentBoardTitleLabelId = "DashboardLandscapeCurrentBoardTitleLabel";
        public static string DashboardLandscapeCurrentBoardSelectedIconId = "DashboardLandscapeCurrentBoardSelectedIcon";
        public static string DashboardLandscapeBoardListItemButtonId = "DashboardLandscapeBoardListItemButton";
        /// <summary>
        /// The search view and containers share "Dashboard".
        /// </summary>
        public static string DashboardSearchViewId = "DashboardSearchView";
        public static string DashboardTaskContainerId = "DashboardTaskContainer";
        public static string DashboardToolContainerId = "DashboardToolContainer";
        public static string DashboardEmptyKbContainerId = "DashboardEmptyKbContainer";
        public static string DashboardNewTaskButtonId = "DashboardNewTaskButton";
        /// <summary>
        /// The popover values share "DashboardPopover".
        /// </summary>
        public static string DashboardPopoverMenuId = "DashboardPopoverMenu";
        public static string DashboardPopoverItemSelectedIconId = "DashboardPopoverItemSelectedIcon";
        public static string DashboardPopoverItemTitleLabelId = "DashboardPopoverItemTitleLabel";
        /// <summary>
        /// The subtask popover values share "DashboardSubtaskPopover".
        /// </summary>
        public static string DashboardSubtaskPopoverViewId = "DashboardSubtaskPopoverView";
        public static string DashboardSubtaskPopoverContainerId = "DashboardSubtaskPopoverContainer";
        /// <summary>
        /// The empty labels share "DashboardEmpty".
        /// </summary>
        public static string DashboardEmptyKbBoardLabelId = "DashboardEmptyKbBoardLabel";
        public static string DashboardEmptyTaskBoardLabelId = "DashboardEmptyTaskBoardLabel";
        public static string DashboardEmptyToolsBoardLabelId = "DashboardEmptyToolsBoardLabel";
        /// <summary>
        /// The tool values share "DashboardTool".
        /// </summary>
        public static string DashboardToolCategoryHeaderPanelId = "DashboardToolCategoryHeaderPanel";
        public static string DashboardToolCategoryNamePanelId = "DashboardToolCategoryNamePanel";
        public static string DashboardToolViewToolsListId = "DashboardToolViewToolsList";
        public static string DashboardToolViewToolsItemNamePanelId = "DashboardToolViewToolsItemNamePanel";

        // Calendar Page
        public static string CalendarPageCalendarId = "CalendarPageCalendar";
        /// <summary>
        /// "Calendar" begins every value in this block.
        /// </summary>
        public static string CalendarSearchViewId = "CalendarSearchView";
        public static string CalendarEventListId = "CalendarEventList";
        /// <summary>
        /// The event item values share "CalendarEventItem".
        /// </summary>
        public static string CalendarEventItemIconId = "CalendarEventItemIcon";
        public static string CalendarEventItemDeferredIconId = "CalendarEventItemDeferredIcon";
        public static string CalendarEventItemFlagIconId = "CalendarEventItemFlagIcon";
        public static string CalendarEventItemTitleLabelId = "CalendarEventItemTitleLabel";
        public static string CalendarEventItemTypeLabelId = "CalendarEventItemTypeLabel";
        public static string CalendarEventItemDateIconId = "CalendarEventItemDateIcon";
        public static string CalendarEventItemDateLabelId = "CalendarEventItemDateLabel";
        /// <summary>
        /// The no-items label value ends the block.
        /// </summary>
        public static string CalendarNoItemsLabelId = "CalendarNoItemsLabel";
        
        // Calendar detail page
        public static string CreateEventDateFromLabelId = "CreateEventDateFromLabel";
        /// <summary>
        /// The from and to label and tag values share "CreateEventDate".
        /// </summary>
        public static string CreateEventDateFromTagId = "CreateEventDateFromTag";
        public static string CreateEventDateToLabelId = "CreateEventDateToLabel";
        public static string CreateEventDateToTagId = "CreateEventDateToTag";
        /// <summary>
        /// The title, description and photo values share "CreateEvent".
        /// </summary>
        public static string CreateEventTitleEntryId = "CreateEventTitleEntry";
        public static string CreateEventDescriptionEditorId = "CreateEventDescriptionEditor";
        public static string CreateEventPhotoCarouselId = "CreateEventPhotoCarousel";
        public static string CreateEventVisibilityHeaderId = "CreateEventVisibilityHeader";
        /// <summary>
        /// The role and locations chips share "CreateEvent".
        /// </summary>
        public static string CreateEventRoleChipsId = "CreateEventRoleChips";
        public static string CreateEventLocationsChipsId = "CreateEventLocationsChips";
        public static string CreateEventReportingLocationsSelectorId = "CreateEventReportingLocationsSelector";
        /// <summary>
        /// The requester priority header and panels share "CreateEvent".
        /// </summary>
        public static string CreateEventRequesterPriorityHeaderId = "CreateEventRequesterPriorityHeader";
        public static string CreateEventCreatorPanelId = "CreateEventCreatorPanel";
        public static string CreateEventDepartmentPanelId = "CreateEventDepartmentPanel";
        public static string CreateEventPriorityPanelId = "CreateEventPriorityPanel";
        /// <summary>
        /// The notifications values share "CreateEventNotifications".
        /// </summary>
        public static string CreateEventNotificationsHeaderId = "CreateEventNotificationsHeader";
        public static string CreateEventNotificationsRolesPanelId = "CreateEventNotificationsRolesPanel";
        public static string CreateEventNotificationsRolesChipsId = "CreateEventNotificationsRolesChips";
        
        // CreateEventPopups
        public static string CreateEventRemoveRolePopoverId = "CreateEventRemoveRolePopover";
        /// <summary>
        /// The remove popover values share "CreateEventRemove".
        /// </summary>
        public static string CreateEventRemoveLocationPopoverId = "CreateEventRemoveLocationPopover";
        public static string CreateEventRemoveNotificationRolePopoverId = "CreateEventRemoveNotificationRolePopover";
        
        // Event detail page
        public static string EventDetailTitleLabelId = "EventDetailTitleLabel";
        /// <summary>
        /// "EventDetail" begins every value in this block.
        /// </summary>
        public static string EventDetailIdLabelId = "EventDetailIdLabel";
        public static string EventDetailDateLabelId = "EventDetailDateLabel";
        /// <summary>
        /// "EventDetailEventTitleLabel" and "EventDetailTitleLabel" differ by "Event".
        /// </summary>
        public static string EventDetailEventTitleLabelId = "EventDetailEventTitleLabel";
        public static string EventDetailDetailViewId = "EventDetailDetailView";
        /// <summary>
        /// The attachments values share "EventDetailAttachments".
        /// </summary>
        public static string EventDetailAttachmentsListId = "EventDetailAttachmentsList";
        public static string EventDetailAttachmentsHeaderId = "EventDetailAttachmentsHeader";
        public static string EventDetailAttachmentsItemPanelId = "EventDetailAttachmentsItemPanel";
        /// <summary>
        /// The location, roles, department and create date values come as icon, label and text or
        /// value label.
        /// </summary>
        public static string EventDetailLocationsIconId = "EventDetailLocationsIcon";
        public static string EventDetailLocationsLabelId = "EventDetailLocationsLabel";
        public static string EventDetailLocationsTextLabelId = "EventDetailLocationsTextLabel";
        public static string EventDetailRolesIconId = "EventDetailRolesIcon";
        public static string EventDetailRolesLabelId = "EventDetailRolesLabel";
        public static string EventDetailRolesValueLabelId = "EventDetailRolesValueLabel";
        public static string EventDetailDepartmentIconId = "EventDetailDepartmentIcon";
        public static string EventDetailDepartmentLabelId = "EventDetailDepartmentLabel";
        public static string EventDetailDepartmentTextLabelId = "EventDetailDepartmentTextLabel";
        public static string EventDetailCreateDateIconId = "EventDetailCreateDateIcon";
        public static string EventDetailCreateDateLabelId = "EventDetailCreateDateLabel";
        public static string EventDetailCreateDateTextLabelId = "EventDetailCreateDateTextLabel";

        // CalendarOptionsList
        public static string CalendarOptionsFilterHeaderId = "CalendarOptionsFilterHeader";
        /// <summary>
        /// "CalendarOptions" begins every value in this block.
        /// </summary>
        public static string CalendarOptionsAvailableFilterHeaderId = "CalendarOptionsAvailableFilterHeader";
        public static string CalendarOptionsLocationsOptionId = "CalendarOptionsLocationsOption";
        /// <summary>
        /// The locations and task option values share "CalendarOptions".
        /// </summary>
        public static string CalendarOptionsTaskOptionId = "CalendarOptionsTaskOption";
        public static string CalendarOptionsAvailableOptionsViewId = "CalendarOptionsAvailableOptionsView";
        /// <summary>
        /// The reset and apply buttons share "CalendarOptions".
        /// </summary>
        public static string CalendarOptionsResetButtonId = "CalendarOptionsResetButton";
        public static string CalendarOptionsApplyButtonId = "CalendarOptionsApplyButton";

        // CorporateFullTaskDetail
        public static string CorporateFullTaskDetailHeader = "CorporateFullTaskDetailHeader";
        /// <summary>
        /// From here to the Export section, member names have no Id ending and each value equals
        /// its name.
        /// </summary>
        public static string CorporateFullTaskDetailCommentsHeader = "CorporateFullTaskDetailCommentsHeader";
        public static string CorporateFullTaskDetailCommentLabel = "CorporateFullTaskDetailCommentLabel";
        public static string CorporateFullTaskDetailDatesHeader = "CorporateFullTaskDetailDatesHeader";
        /// <summary>
        /// The due, start, distributed and created date panels share "CorporateFullTaskDetail".
        /// </summary>
        public static string CorporateFullTaskDetailDueDatePanel = "CorporateFullTaskDetailDueDatePanel";
        public static string CorporateFullTaskDetailStartDatePanel = "CorporateFullTaskDetailStartDatePanel";
        public static string CorporateFullTaskDetailDistributedDatePanel = "CorporateFullTaskDetailDistributedDatePanel";
        public static string CorporateFullTaskDetailCreatedDatePanel = "CorporateFullTaskDetailCreatedDatePanel";
        public static string CorporateFullTaskDetailPeopleHeader = "CorporateFullTaskDetailPeopleHeader";
        /// <summary>
        /// The responsibility, owned, creator, location, distributed, distribution list and
        /// department panels end in "Panel".
        /// </summary>
        public static string CorporateFullTaskDetailResponsibilityPanel = "CorporateFullTaskDetailResponsibilityPanel";
        public static string CorporateFullTaskDetailOwnedPanel = "CorporateFullTaskDetailOwnedPanel";
        public static string CorporateFullTaskDetailCreatorPanel = "CorporateFullTaskDetailCreatorPanel";
        public static string CorporateFullTaskDetailLocationPanel = "CorporateFullTaskDetailLocationPanel";
        public static string CorporateFullTaskDetailDistributedPanel = "CorporateFullTaskDetailDistributedPanel";
        public static string CorporateFullTaskDetailDistrListPanel = "CorporateFullTaskDetailDistrListPanel";
        public static string CorporateFullTaskDetailDepartmentPanel = "CorporateFullTaskDetailDepartmentPanel";
        public static string CorporateFullTaskDetailCorpDepartmentPanel = "CorporateFullTaskDetailCorpDepartmentPanel";
        public static string CorporateFullTaskDetailTimeHeader = "CorporateFullTaskDetailTimeHeader";
        /// <summary>
        /// The time panels share "CorporateFullTaskDetail".
        /// </summary>
        public static string CorporateFullTaskDetailEstimatedWEPanel = "CorporateFullTaskDetailEstimatedWEPanel";
        public static string CorporateFullTaskDetailActualWEPanel = "CorporateFullTaskDetailActualWEPanel";
        public static string CorporateFullTaskDetailAverageRatingPanel = "CorporateFullTaskDetailAverageRatingPanel";
        public static string CorporateFullTaskDetailPriorityPanel = "CorporateFullTaskDetailPriorityPanel";
        public static string CorporateFullTaskDetailAssignedRolePanel = "CorporateFullTaskDetailAssignedRolePanel";

        // CorporateTaskAssigneeView
        public static string CorporateTaskAssigneeStatusIcon = "CorporateTaskAssigneeStatusIcon";
        /// <summary>
        /// "CorporateTaskAssignee" begins every value in this block.
        /// </summary>
        public static string CorporateTaskAssigneeStatusLabel = "CorporateTaskAssigneeStatusLabel";
        public static string CorporateTaskAssigneeIdLabel = "CorporateTaskAssigneeIdLabel";
        public static string CorporateTaskAssigneeListView = "CorporateTaskAssigneeListView";
        /// <summary>
        /// The pending header and list header share "CorporateTaskAssigneeList".
        /// </summary>
        public static string CorporateTaskAssigneeListPendingHeader = "CorporateTaskAssigneeListPendingHeader";
        public static string CorporateTaskAssigneeListHeader = "CorporateTaskAssigneeListHeader";
        public static string CorporateTaskAssigneeItemUserPanel = "CorporateTaskAssigneeItemUserPanel";

        // CorporateTaskDetailView
        public static string CorporateTaskDetailStatusIcon = "CorporateTaskDetailStatusIcon";
        /// <summary>
        /// "CorporateTaskDetail" begins every value in this block.
        /// </summary>
        public static string CorporateTaskDetailStatusLabel = "CorporateTaskDetailStatusLabel";
        public static string CorporateTaskDetailIdLabel = "CorporateTaskDetailIdLabel";
        /// <summary>
        /// The pending view and percent label share "CorporateTaskDetail".
        /// </summary>
        public static string CorporateTaskDetailPendingView = "CorporateTaskDetailPendingView";
        public static string CorporateTaskDetailPercentLabel = "CorporateTaskDetailPercentLabel";
        public static string CorporateTaskDetailTitleLabel = "CorporateTaskDetailTitleLabel";
        public static string CorporateTaskDetailResponsibilityLabel = "CorporateTaskDetailResponsibilityLabel";
        public static string CorporateTaskDetailRoleLabel = "CorporateTaskDetailRoleLabel";
        public static string CorporateTaskDetailStartLabel = "CorporateTaskDetailStartLabel";
        public static string CorporateTaskDetailStartDateLabel = "CorporateTaskDetailStartDateLabel";
        public static string CorporateTaskDetailEndLabel = "CorporateTaskDetailEndLabel";
        public static string CorporateTaskDetailEndDateLabel = "CorporateTaskDetailEndDateLabel";
        public static string CorporateTaskDetailDescriptionView = "CorporateTaskDetailDescriptionView";
        /// <summary>
        /// The distribution panels share "CorporateTaskDetailDistribution".
        /// </summary>
        public static string CorporateTaskDetailDistributionProcessPanel = "CorporateTaskDetailDistributionProcessPanel";
        public static string CorporateTaskDetailDistributionFailedPanel = "CorporateTaskDetailDistributionFailedPanel";
        public static string CorporateTaskDetailDistributionPanel = "CorporateTaskDetailDistributionPanel";
        public static string CorporateTaskDetailAssigneesPanel = "CorporateTaskDetailAssigneesPanel";
        public static string CorporateTaskDetailFullDetailsPanel = "CorporateTaskDetailFullDetailsPanel";
        /// <summary>
        /// The subtasks, requirements and attachments values come as dropdown, header panel and
        /// item panel triples.
        /// </summary>
        public static string CorporateTaskDetailRecurringSettingsDropdown = "CorporateTaskDetailRecurringSettingsDropdown";
        public static string CorporateTaskDetailSubtasksDropdown = "CorporateTaskDetailSubtasksDropdown";
        public static string CorporateTaskDetailSubtasksHeaderPanel = "CorporateTaskDetailSubtasksHeaderPanel";
        public static string CorporateTaskDetailSubtasksItemPanel = "CorporateTaskDetailSubtasksItemPanel";
        public static string CorporateTaskDetailRequirementsDropdown = "CorporateTaskDetailRequirementsDropdown";
        public static string CorporateTaskDetailRequirementsHeaderPanel = "CorporateTaskDetailRequirementsHeaderPanel";
        public static string CorporateTaskDetailRequirementsItemPanel = "CorporateTaskDetailRequirementsItemPanel";
        public static string CorporateTaskDetailAttachmentsDropdown = "CorporateTaskDetailAttachmentsDropdown";
        public static string CorporateTaskDetailAttachmentsHeaderPanel = "CorporateTaskDetailAttachmentsHeaderPanel";
        public static string CorporateTaskDetailAttachmentsItemPanel = "CorporateTaskDetailAttachmentsItemPanel";
        /// <summary>
        /// The priority, location and date panels end in "Panel".
        /// </summary>
        public static string CorporateTaskDetailPriorityPanel = "CorporateTaskDetailPriorityPanel";
        public static string CorporateTaskDetailLocationPanel = "CorporateTaskDetailLocationPanel";
        public static string CorporateTaskDetailCreatedDatePanel = "CorporateTaskDetailCreatedDatePanel";
        public static string CorporateTaskDetailDistributedDatePanel = "CorporateTaskDetailDistributedDatePanel";
        public static string CorporateTaskDetailCompletedDatePanel = "CorporateTaskDetailCompletedDatePanel";
        
        // CorporateTaskLocationTreeView
        public static string CorporateTaskLocationTreeListView = "CorporateTaskLocationTreeListView";
        /// <summary>
        /// "CorporateTaskLocationTreeHeader" begins the header values.
        /// </summary>
        public static string CorporateTaskLocationTreeHeaderStatusIcon = "CorporateTaskLocationTreeHeaderStatusIcon";
        public static string CorporateTaskLocationTreeHeaderStatusLabel = "CorporateTaskLocationTreeHeaderStatusLabel";
        public static string CorporateTaskLocationTreeHeaderIdLabel = "CorporateTaskLocationTreeHeaderIdLabel";
        public static string CorporateTaskLocationTreeHeaderDeferredView = "CorporateTaskLocationTreeHeaderDeferredView";
        public static string CorporateTaskLocationTreeHeaderDistributionHeader = "CorporateTaskLocationTreeHeaderDistributionHeader";
        public static string CorporateTaskLocationTreeHeaderLocationList = "CorporateTaskLocationTreeHeaderLocationList";
        public static string CorporateTaskLocationTreeHeaderLocationItemNameLabel = "CorporateTaskLocationTreeHeaderLocationItemNameLabel";
        /// <summary>
        /// The item values share "CorporateTaskLocationTreeItem".
        /// </summary>
        public static string CorporateTaskLocationTreeItemPercentLabel = "CorporateTaskLocationTreeItemPercentLabel";
        public static string CorporateTaskLocationTreeItemTitleLabel = "CorporateTaskLocationTreeItemTitleLabel";
        public static string CorporateTaskLocationTreeItemCountLabel = "CorporateTaskLocationTreeItemCountLabel";
        public static string CorporateTaskLocationTreeItemStatisticLabel = "CorporateTaskLocationTreeItemStatisticLabel";
        
        // AttachmentGalleryView
        public static string AttachmentGalleryLocationLabel = "AttachmentGalleryLocationLabel";
        /// <summary>
        /// The attachment gallery values share "AttachmentGallery".
        /// </summary>
        public static string AttachmentGalleryFilterLabel = "AttachmentGalleryFilterLabel";
        public static string AttachmentGalleryItemLocationPanel = "AttachmentGalleryItemLocationPanel";
        
        // SurveyGalleryView
        public static string SurveyGalleryLocationLabel = "SurveyGalleryLocationLabel";
        /// <summary>
        /// The survey gallery values share "SurveyGallery".
        /// </summary>
        public static string SurveyGalleryFilterLabel = "SurveyGalleryFilterLabel";
        public static string SurveyGalleryListView = "SurveyGalleryListView";
        public static string SurveyGalleryListHeaderPanel = "SurveyGalleryListHeaderPanel";
        public static string SurveyGalleryItemPanel = "SurveyGalleryItemPanel";

        // QuickTaskDetailView
        public static string QuickTaskDetailCompletedByPanel = "QuickTaskDetailCompletedByPanel";
        /// <summary>
        /// "QuickTaskDetail" begins every value in this block.
        /// </summary>
        public static string QuickTaskDetailCompletedOnPanel = "QuickTaskDetailCompletedOnPanel";
        public static string QuickTaskDetailRolePanel = "QuickTaskDetailRolePanel";
        public static string QuickTaskDetailAssignedToPanel = "QuickTaskDetailAssignedToPanel";
        public static string QuickTaskDetailViewersPanel = "QuickTaskDetailViewersPanel";
        public static string QuickTaskDetailStartDatePanel = "QuickTaskDetailStartDatePanel";
        public static string QuickTaskDetailPriorityPanel = "QuickTaskDetailPriorityPanel";
        public static string QuickTaskDetailLocationPanel = "QuickTaskDetailLocationPanel";
        public static string QuickTaskDetailCreateDatePanel = "QuickTaskDetailCreateDatePanel";
        public static string QuickTaskDetailDistributedDatePanel = "QuickTaskDetailDistributedDatePanel";
        public static string QuickTaskDetailCreatedByPanel = "QuickTaskDetailCreatedByPanel";
        /// <summary>
        /// The original assignee and quick walk panels share "QuickTaskDetail".
        /// </summary>
        public static string QuickTaskDetailOriginalAssigneePanel = "QuickTaskDetailOriginalAssigneePanel";
        public static string QuickTaskDetailQuickWalkPanel = "QuickTaskDetailQuickWalkPanel";
        /// <summary>
        /// The store visit labels share "QuickTaskDetailStoreVisit".
        /// </summary>
        public static string QuickTaskDetailStoreVisitNameLabel = "QuickTaskDetailStoreVisitNameLabel";
        public static string QuickTaskDetailStoreVisitSectionLabel = "QuickTaskDetailStoreVisitSectionLabel";
        public static string QuickTaskDetailStoreVisitQuestionLabel = "QuickTaskDetailStoreVisitQuestionLabel";

        // TaskFullDetailView
        public static string TaskDetailFullDetailPanel = "TaskDetailFullDetailPanel";
        /// <summary>
        /// "TaskDetail" begins every value in this block.
        /// </summary>
        public static string TaskDetailSubtasksDropdown = "TaskDetailSubtasksDropdown";
        public static string TaskDetailSubtasksHeader = "TaskDetailSubtasksHeader";
        public static string TaskDetailSubtasksList = "TaskDetailSubtasksList";
        public static string TaskDetailSubtasksItemPanel = "TaskDetailSubtasksItemPanel";
        /// <summary>
        /// The subtasks item complete label shares "TaskDetailSubtasksItem".
        /// </summary>
        public static string TaskDetailSubtasksItemCompleteLabel = "TaskDetailSubtasksItemCompleteLabel";
        public static string TaskDetailRequirementDropdown = "TaskDetailRequirementDropdown";
        public static string TaskDetailRequirementHeader = "TaskDetailRequirementHeader";
        /// <summary>
        /// The ticket panel value shares "TaskDetail".
        /// </summary>
        public static string TaskDetailTicketPanel = "TaskDetailTicketPanel";
        public static string TaskDetailAttachmentsDropdown = "TaskDetailAttachmentsDropdown";
        public static string TaskDetailAttachmentsHeader = "TaskDetailAttachmentsHeader";
        public static string TaskDetailAttachmentsItem = "TaskDetailAttachmentsItem";
        public static string TaskDetailCommentsDropdown = "TaskDetailCommentsDropdown";
        public static string TaskDetailCommentsHeader = "TaskDetailCommentsHeader";
        /// <summary>
        /// The comments empty label and create button share "TaskDetailComments".
        /// </summary>
        public static string TaskDetailCommentsEmptyLabel = "TaskDetailCommentsEmptyLabel";
        public static string TaskDetailCommentsCreateButton = "TaskDetailCommentsCreateButton";
        /// <summary>
        /// The quick walk panel and store visit labels share "TaskDetail".
        /// </summary>
        public static string TaskDetailQuickWalkPanel = "TaskDetailQuickWalkPanel";
        public static string TaskDetailStoreVisitNameLabel = "TaskDetailStoreVisitNameLabel";
        public static string TaskDetailStoreVisitSectionLabel = "TaskDetailStoreVisitSectionLabel";
        public static string TaskDetailStoreVisitQuestionLabel = "TaskDetailStoreVisitQuestionLabel";

        // TaskRequirementTile
        // ActualWERequirement
        public static string ActualWERequirementCompletedIcon = "ActualWERequirementCompletedIcon";
        /// <summary>
        /// The requirement tile values come in four sets with completed and pending icons, title,
        /// description and arrow.
        /// </summary>
        public static string ActualWERequirementPendingIcon = "ActualWERequirementPendingIcon";
        public static string ActualWERequirementTitleLabel = "ActualWERequirementTitleLabel";
        public static string ActualWERequirementDescriptionLabel = "ActualWERequirementDescriptionLabel";
        public static string ActualWERequirementArrowIcon = "ActualWERequirementArrowIcon";
        
        // CustomFormRequirement
        public static string CustomFormRequirementCompletedIcon = "CustomFormRequirementCompletedIcon";
        public static string CustomFormRequirementPendingIcon = "CustomFormRequirementPendingIcon";
        public static string CustomFormRequirementTitleLabel = "CustomFormRequirementTitleLabel";
        public static string CustomFormRequirementDescriptionLabel = "CustomFormRequirementDescriptionLabel";
        public static string CustomFormRequirementArrowIcon = "CustomFormRequirementArrowIcon";
        
        // FileUploadRequirement
        public static string FileUploadRequirementCompletedIcon = "FileUploadRequirementCompletedIcon";
        public static string FileUploadRequirementPendingIcon = "FileUploadRequirementPendingIcon";
        public static string FileUploadRequirementTitleLabel = "FileUploadRequirementTitleLabel";
        public static string FileUploadRequirementDescriptionLabel = "FileUploadRequirementDescriptionLabel";
        public static string FileUploadRequirementArrowIcon = "FileUploadRequirementArrowIcon";
        
        // QualityRatingRequirement
        public static string QualityRatingRequirementCompletedIcon = "QualityRatingRequirementCompletedIcon";
        public static string QualityRatingRequirementPendingIcon = "QualityRatingRequirementPendingIcon";
        public static string QualityRatingRequirementTitleLabel = "QualityRatingRequirementTitleLabel";
        /// <summary>
        /// The quality rating set has a stars view instead of a description label.
        /// </summary>
        public static string QualityRatingRequirementStarsView = "QualityRatingRequirementStarsView";
        public static string QualityRatingRequirementArrowIcon = "QualityRatingRequirementArrowIcon";

        // AskQuestionView
        public static string AskQuestionTitleLabel = "AskQuestionTitleLabel";
        /// <summary>
        /// The subject and question editors share "AskQuestion".
        /// </summary>
        public static string AskQuestionSubjectEditor = "AskQuestionSubjectEditor";
        public static string AskQuestionQuestionEditor = "AskQuestionQuestionEditor";
        
        // SupportMessageView
        public static string SupportMessagesTitleHeader = "SupportMessagesTitleHeader";
        /// <summary>
        /// "SupportMessages" begins every value in this block.
        /// </summary>
        public static string SupportMessagesCommentsList = "SupportMessagesCommentsList";
        public static string SupportMessagesCommentsItemCreatorImage = "SupportMessagesCommentsItemCreatorImage";
        public static string SupportMessagesCommentsItemCreatorLabel = "SupportMessagesCommentsItemCreatorLabel";
        public static string SupportMessagesCommentsItemPrivateIcon = "SupportMessagesCommentsItemPrivateIcon";
        public static string SupportMessagesCommentsItemDateLabel = "SupportMessagesCommentsItemDateLabel";
        public static string SupportMessagesCommentsItemTextView = "SupportMessagesCommentsItemTextView";
        public static string SupportMessagesCommentsItemPhotoCarousel = "SupportMessagesCommentsItemPhotoCarousel";
        /// <summary>
        /// The header values share "SupportMessagesCommentsHeader".
        /// </summary>
        public static string SupportMessagesCommentsHeaderRequesterImage = "SupportMessagesCommentsHeaderRequesterImage";
        public static string SupportMessagesCommentsHeaderRequesterLabel = "SupportMessagesCommentsHeaderRequesterLabel";
        public static string SupportMessagesCommentsHeaderDateLabel = "SupportMessagesCommentsHeaderDateLabel";
        public static string SupportMessagesCommentsHeaderDescriptionView = "SupportMessagesCommentsHeaderDescriptionView";
        /// <summary>
        /// The create comment button value ends the block.
        /// </summary>
        public static string SupportMessagesCreateCommentButton = "SupportMessagesCreateCommentButton";

        // DistributedTaskDetailView
        public static string DistributedTaskDetailStatusIcon = "DistributedTaskDetailStatusIcon";
        /// <summary>
        /// "DistributedTaskDetail" begins every value in this block.
        /// </summary>
        public static string DistributedTaskDetailDetailLabel = "DistributedTaskDetailDetailLabel";
        public static string DistributedTaskDetailNumberLabel = "DistributedTaskDetailNumberLabel";
        public static string DistributedTaskDetailReportLabel = "DistributedTaskDetailReportLabel";
        public static string DistributedTaskDetailPendingView = "DistributedTaskDetailPendingView";
        public static string DistributedTaskDetailTitleLabel = "DistributedTaskDetailTitleLabel";
        public static string DistributedTaskDetailLocationLabel = "DistributedTaskDetailLocationLabel";
        public static string DistributedTaskDetailAssignedLabel = "DistributedTaskDetailAssignedLabel";
        public static string DistributedTaskDetailAssignedPanel = "DistributedTaskDetailAssignedPanel";
        public static string DistributedTaskDetailStartDateLabel = "DistributedTaskDetailStartDateLabel";
        public static string DistributedTaskDetailEstimatedWELabel = "DistributedTaskDetailEstimatedWELabel";
        public static string DistributedTaskDetailPriorityLabel = "DistributedTaskDetailPriorityLabel";
        public static string DistributedTaskDetailCompletedByPanel = "DistributedTaskDetailCompletedByPanel";
        public static string DistributedTaskDetailCompletedOnPanel = "DistributedTaskDetailCompletedOnPanel";
        public static string DistributedTaskDetailDescriptionView = "DistributedTaskDetailDescriptionView";
        public static string DistributedTaskDetailDueDateLabel = "DistributedTaskDetailDueDateLabel";
        /// <summary>
        /// "DistributedTaskDetailDueDateLabel" and "DistributedTaskDetailDueDatePassedLabel" share
        /// "DistributedTaskDetailDueDate".
        /// </summary>
        public static string DistributedTaskDetailDueDatePassedLabel = "DistributedTaskDetailDueDatePassedLabel";
        /// <summary>
        /// The complete and reopen buttons share "DistributedTaskDetail".
        /// </summary>
        public static string DistributedTaskDetailCompleteButton = "DistributedTaskDetailCompleteButton";
        public static string DistributedTaskDetailReopenButton = "DistributedTaskDetailReopenButton";

        // DistributedTaskFullDetailView
        public static string DistributedTaskFullDetailHeader = "DistributedTaskFullDetailHeader";
        /// <summary>
        /// "DistributedTaskFullDetail" begins every value in this block.
        /// </summary>
        public static string DistributedTaskFullDetailDatesHeader = "DistributedTaskFullDetailDatesHeader";
        public static string DistributedTaskFullDetailDueDatePanel = "DistributedTaskFullDetailDueDatePanel";
        public static string DistributedTaskFullDetailStartDatePanel = "DistributedTaskFullDetailStartDatePanel";
        public static string DistributedTaskFullDetailDistributedDatePanel = "DistributedTaskFullDetailDistributedDatePanel";
        public static string DistributedTaskFullDetailCreatedDatePanel = "DistributedTaskFullDetailCreatedDatePanel";
        public static string DistributedTaskFullDetailCompletedDatePanel = "DistributedTaskFullDetailCompletedDatePanel";
        public static string DistributedTaskFullDetailPeopleHeader = "DistributedTaskFullDetailPeopleHeader";
        public static string DistributedTaskFullDetailAssignedPanel = "DistributedTaskFullDetailAssignedPanel";
        public static string DistributedTaskFullDetailCreatorPanel = "DistributedTaskFullDetailCreatorPanel";
        /// <summary>
        /// The original assignee panel shares "DistributedTaskFullDetail".
        /// </summary>
        public static string DistributedTaskFullDetailOriginalAssigneePanel = "DistributedTaskFullDetailOriginalAssigneePanel";
        public static string DistributedTaskFullDetailResponsibilityPanel = "DistributedTaskFullDetailResponsibilityPanel";
        public static string DistributedTaskFullDetailViewersPanel = "DistributedTaskFullDetailViewersPanel";
        public static string DistributedTaskFullDetailOwnerPanel = "DistributedTaskFullDetailOwnerPanel";
        public static string DistributedTaskFullDetailLocationPanel = "DistributedTaskFullDetailLocationPanel";
        /// <summary>
        /// The distribution and corporate department panels share "DistributedTaskFullDetail".
        /// </summary>
        public static string DistributedTaskFullDetailDistributionDepartmentPanel = "DistributedTaskFullDetailDistributionDepartmentPanel";
        public static string DistributedTaskFullDetailCorporateDepartmentPanel = "DistributedTaskFullDetailCorporateDepartmentPanel";
        public static string DistributedTaskFullDetailTimeHeader = "DistributedTaskFullDetailTimeHeader";
        /// <summary>
        /// The time panels share "DistributedTaskFullDetail".
        /// </summary>
        public static string DistributedTaskFullDetailEstimatedWEPanel = "DistributedTaskFullDetailEstimatedWEPanel";
        public static string DistributedTaskFullDetailActualWEPanel = "DistributedTaskFullDetailActualWEPanel";
        public static string DistributedTaskFullDetailPriorityPanel = "DistributedTaskFullDetailPriorityPanel";

        // SubtaskDetailView
        public static string SubtaskDetailHeader = "SubtaskDetailHeader";
        /// <summary>
        /// "SubtaskDetail" begins every value in this block.
        /// </summary>
        public static string SubtaskDetailPendingView = "SubtaskDetailPendingView";
        /// <summary>
        /// "SubtaskDetailCrossedTitleLabel" and "SubtaskDetailTitleLabel" differ by "Crossed".
        /// </summary>
        public static string SubtaskDetailCrossedTitleLabel = "SubtaskDetailCrossedTitleLabel";
        public static string SubtaskDetailTitleLabel = "SubtaskDetailTitleLabel";
        public static string SubtaskDetailDescriptionView = "SubtaskDetailDescriptionView";
        public static string SubtaskDetailAssignedPanel = "SubtaskDetailAssignedPanel";
        public static string SubtaskDetailPriorityPanel = "SubtaskDetailPriorityPanel";
        public static string SubtaskDetailStartDatePanel = "SubtaskDetailStartDatePanel";
        public static string SubtaskDetailDueDatePanel = "SubtaskDetailDueDatePanel";
        public static string SubtaskDetailEstimatedWEPanel = "SubtaskDetailEstimatedWEPanel";
        /// <summary>
        /// The mark NA, complete and reopen buttons share "SubtaskDetail".
        /// </summary>
        public static string SubtaskDetailMarkNAButton = "SubtaskDetailMarkNAButton";
        public static string SubtaskDetailCompleteButton = "SubtaskDetailCompleteButton";
        public static string SubtaskDetailReopenButton = "SubtaskDetailReopenButton";
        
        // StoreVisitTaskAction
        public static string StoreVisitTaskConductButton = "StoreVisitTaskConductButton";
        /// <summary>
        /// The conduct, schedule and link buttons share "StoreVisitTask".
        /// </summary>
        public static string StoreVisitTaskScheduleButton = "StoreVisitTaskScheduleButton";
        public static string StoreVisitTaskLinkSvButton = "StoreVisitTaskLinkSvButton";
        
        // StoreVisitTaskContent
        public static string StoreVisitTaskTitleLabel = "StoreVisitTaskTitleLabel";
        /// <summary>
        /// "StoreVisitTask" begins these values and the "StoreVisitTasks" values, so a prefix match
        /// on it takes both groups.
        /// </summary>
        public static string StoreVisitTaskAlreadyCreatedLabel = "StoreVisitTaskAlreadyCreatedLabel";
        public static string StoreVisitTaskStatusIcon = "StoreVisitTaskStatusIcon";
        public static string StoreVisitTaskConductorReceiverLabel = "StoreVisitTaskConductorReceiverLabel";
        public static string StoreVisitTaskLocationLabel = "StoreVisitTaskLocationLabel";
        public static string StoreVisitTaskDateLabel = "StoreVisitTaskDateLabel";

        // TasksWorkEffortRatingView
        // RatingPage
        public static string RatingPageActivityIndicator = "RatingPageActivityIndicator";
        /// <summary>
        /// "RatingPage" begins every value in this block.
        /// </summary>
        public static string RatingPageHeaderLabel = "RatingPageHeaderLabel";
        public static string RatingPageDescriptionLabel = "RatingPageDescriptionLabel";
        public static string RatingPageStarsView = "RatingPageStarsView";
        public static string RatingPageSaveButton = "RatingPageSaveButton";

        // WorkEffortPage
        public static string WorkEffortPageHeaderLabel = "WorkEffortPageHeaderLabel";
        /// <summary>
        /// "WorkEffortPage" begins every value in this block.
        /// </summary>
        public static string WorkEffortPageEffortView = "WorkEffortPageEffortView";
        public static string WorkEffortPageSaveButton = "WorkEffortPageSaveButton";

        // WorkEffortTimeView
        public static string WorkEffortViewHoursEntry = "WorkEffortViewHoursEntry";
        /// <summary>
        /// "WorkEffortView" begins every value in this block.
        /// </summary>
        public static string WorkEffortViewHoursLabel = "WorkEffortViewHoursLabel";
        public static string WorkEffortViewMinutesEntry = "WorkEffortViewMinutesEntry";
        public static string WorkEffortViewMinutesLabel = "WorkEffortViewMinutesLabel";

        // CorporateTaskSubtaskPopUpView
        public static string SubtaskPopupHeaderLabel = "SubtaskPopupHeaderLabel";
        /// <summary>
        /// "SubtaskPopup" begins every value in this block.
        /// </summary>
        public static string SubtaskPopupCloseButton = "SubtaskPopupCloseButton";
        /// <summary>
        /// "SubtaskPopupItemCrossedTitleLabel" and "SubtaskPopupItemTitleLabel" differ by
        /// "Crossed".
        /// </summary>
        public static string SubtaskPopupItemCrossedTitleLabel = "SubtaskPopupItemCrossedTitleLabel";
        public static string SubtaskPopupItemTitleLabel = "SubtaskPopupItemTitleLabel";
        public static string SubtaskPopupItemAssigneeLabel = "SubtaskPopupItemAssigneeLabel";
        public static string SubtaskPopupItemDueDetailLabel = "SubtaskPopupItemDueDetailLabel";
        
        // ValidationTaskDetailView
        public static string ValidationTaskDetailStatusIcon = "ValidationTaskDetailStatusIcon";
        /// <summary>
        /// "ValidationTaskDetail" begins every value in this block.
        /// </summary>
        public static string ValidationTaskDetailStatusLabel = "ValidationTaskDetailStatusLabel";
        public static string ValidationTaskDetailIdLabel = "ValidationTaskDetailIdLabel";
        public static string ValidationTaskDetailValidationLabel = "ValidationTaskDetailValidationLabel";
        public static string ValidationTaskDetailTitleLabel = "ValidationTaskDetailTitleLabel";
        public static string ValidationTaskDetailAttachmentPanel = "ValidationTaskDetailAttachmentPanel";
        /// <summary>
        /// The multi-attachment values share "ValidationTaskDetailMultiAttachment".
        /// </summary>
        public static string ValidationTaskDetailMultiAttachmentDropDown = "ValidationTaskDetailMultiAttachmentDropDown";
        public static string ValidationTaskDetailMultiAttachmentCountHeader = "ValidationTaskDetailMultiAttachmentCountHeader";
        public static string ValidationTaskDetailMultiAttachmentItemImage = "ValidationTaskDetailMultiAttachmentItemImage";
        public static string ValidationTaskDetailMultiAttachmentNameLabel = "ValidationTaskDetailMultiAttachmentNameLabel";
        public static string ValidationTaskDetailSurveyLabel = "ValidationTaskDetailSurveyLabel";
        /// <summary>
        /// The subtask values share "ValidationTaskDetailSubtask".
        /// </summary>
        public static string ValidationTaskDetailSubtaskDropDown = "ValidationTaskDetailSubtaskDropDown";
        public static string ValidationTaskDetailSubtaskCountHeader = "ValidationTaskDetailSubtaskCountHeader";
        public static string ValidationTaskDetailSubtaskTitlePanel = "ValidationTaskDetailSubtaskTitlePanel";
        /// <summary>
        /// The completed values share "ValidationTaskDetailCompleted".
        /// </summary>
        public static string ValidationTaskDetailCompletedImage = "ValidationTaskDetailCompletedImage";
        public static string ValidationTaskDetailCompletedLabel = "ValidationTaskDetailCompletedLabel";
        public static string ValidationTaskDetailCompletedDateLabel = "ValidationTaskDetailCompletedDateLabel";
        public static string ValidationTaskDetailAssignToImage = "ValidationTaskDetailAssignToImage";
        public static string ValidationTaskDetailAssignedToLabel = "ValidationTaskDetailAssignedToLabel";
        public static string ValidationTaskDetailResponsibilityLabel = "ValidationTaskDetailResponsibilityLabel";
        /// <summary>
        /// The reopen and validate buttons share "ValidationTaskDetail".
        /// </summary>
        public static string ValidationTaskDetailReopenButton = "ValidationTaskDetailReopenButton";
        public static string ValidationTaskDetailValidateButton = "ValidationTaskDetailValidateButton";
        /// <summary>
        /// The comments values share "ValidationTaskDetailComments".
        /// </summary>
        public static string ValidationTaskDetailCommentsDropdown = "ValidationTaskDetailCommentsDropdown";
        public static string ValidationTaskDetailCommentsHeader = "ValidationTaskDetailCommentsHeader";
        public static string ValidationTaskDetailCommentsEmptyLabel = "ValidationTaskDetailCommentsEmptyLabel";
        public static string ValidationTaskDetailCommentsCreateButton = "ValidationTaskDetailCommentsCreateButton";
        
        // ValidationTaskFullDetailView
        public static string ValidationTaskFullDetailHeader = "ValidationTaskFullDetailHeader";
        /// <summary>
        /// "ValidationTaskFullDetail" begins every value in this block.
        /// </summary>
        public static string ValidationTaskFullDetailDatesHeader = "ValidationTaskFullDetailDatesHeader";
        public static string ValidationTaskFullDetailValidateByLabel = "ValidationTaskFullDetailValidateByLabel";
        public static string ValidationTaskFullDetailStartDateLabel = "ValidationTaskFullDetailStartDateLabel";
        public static string ValidationTaskFullDetailDistributedDateLabel = "ValidationTaskFullDetailDistributedDateLabel";
        public static string ValidationTaskFullDetailCreatedDateLabel = "ValidationTaskFullDetailCreatedDateLabel";
        public static string ValidationTaskFullDetailPeopleHeader = "ValidationTaskFullDetailPeopleHeader";
        public static string ValidationTaskFullDetailResponsibilityLabel = "ValidationTaskFullDetailResponsibilityLabel";
        public static string ValidationTaskFullDetailOwnerImage = "ValidationTaskFullDetailOwnerImage";
        public static string ValidationTaskFullDetailOwnerLabel = "ValidationTaskFullDetailOwnerLabel";
        public static string ValidationTaskFullDetailCreatorImage = "ValidationTaskFullDetailCreatorImage";
        public static string ValidationTaskFullDetailCreatorLabel = "ValidationTaskFullDetailCreatorLabel";
        public static string ValidationTaskFullDetailCreatedLocationLabel = "ValidationTaskFullDetailCreatedLocationLabel";
        public static string ValidationTaskFullDetailDistributedToLabel = "ValidationTaskFullDetailDistributedToLabel";
        public static string ValidationTaskFullDetailDepartmentLabel = "ValidationTaskFullDetailDepartmentLabel";
        public static string ValidationTaskFullDetailTimeHeader = "ValidationTaskFullDetailTimeHeader";
        /// <summary>
        /// The estimated and actual work effort labels use "We" as the member names do.
        /// </summary>
        public static string ValidationTaskFullDetailEstimatedWeLabel = "ValidationTaskFullDetailEstimatedWeLabel";
        public static string ValidationTaskFullDetailActualWeLabel = "ValidationTaskFullDetailActualWeLabel";
        public static string ValidationTaskFullDetailPriorityLabel = "ValidationTaskFullDetailPriorityLabel";
        public static string ValidationTaskFullDetailTypeLabel = "ValidationTaskFullDetailTypeLabel";

        // ValidationTaskMoreView
        public static string ValidationTaskMoreStatusIcon = "ValidationTaskMoreStatusIcon";
        /// <summary>
        /// "ValidationTaskMore" begins every value in this block.
        /// </summary>
        public static string ValidationTaskMoreStatusLabel = "ValidationTaskMoreStatusLabel";
        public static string ValidationTaskMoreIdLabel = "ValidationTaskMoreIdLabel";
        public static string ValidationTaskMoreTitleHeader = "ValidationTaskMoreTitleHeader";
        public static string ValidationTaskMoreFullTaskPanel = "ValidationTaskMoreFullTaskPanel";
        public static string ValidationTaskMoreSubtasksDropDown = "ValidationTaskMoreSubtasksDropDown";
        public static string ValidationTaskMoreSubtasksCountPanel = "ValidationTaskMoreSubtasksCountPanel";
        /// <summary>
        /// The subtasks item values share "ValidationTaskMoreSubtasksItem".
        /// </summary>
        public static string ValidationTaskMoreSubtasksItemPercentLabel = "ValidationTaskMoreSubtasksItemPercentLabel";
        public static string ValidationTaskMoreSubtasksItemTitleLabel = "ValidationTaskMoreSubtasksItemTitleLabel";
        public static string ValidationTaskMoreSubtasksItemCountLabel = "ValidationTaskMoreSubtasksItemCountLabel";
        /// <summary>
        /// The attachments values share "ValidationTaskMoreAttachments".
        /// </summary>
        public static string ValidationTaskMoreAttachmentsDropDown = "ValidationTaskMoreAttachmentsDropDown";
        public static string ValidationTaskMoreAttachmentsCountHeader = "ValidationTaskMoreAttachmentsCountHeader";
        public static string ValidationTaskMoreAttachmentsItemImage = "ValidationTaskMoreAttachmentsItemImage";
        public static string ValidationTaskMoreAttachmentsItemActivityIndicator = "ValidationTaskMoreAttachmentsItemActivityIndicator";
        public static string ValidationTaskMoreAttachmentsItemNameLabel = "ValidationTaskMoreAttachmentsItemNameLabel";
        
        // ValidationTaskSummaryView
        public static string ValidationTaskSummaryStatusIcon = "ValidationTaskSummaryStatusIcon =";
        /// <summary>
        /// From here the summary values equal their member names exactly; the status icon value
        /// just above differs, carrying a trailing " =" that a match must include.
        /// </summary>
        public static string ValidationTaskSummaryStatusLabel = "ValidationTaskSummaryStatusLabel";
        public static string ValidationTaskSummaryIdLabel = "ValidationTaskSummaryIdLabel";
        public static string ValidationTaskSummaryPercentLabel = "ValidationTaskSummaryPercentLabel";
        public static string ValidationTaskSummaryTitleLabel = "ValidationTaskSummaryTitleLabel";
        public static string ValidationTaskSummaryDueDateLabel = "ValidationTaskSummaryDueDateLabel";
        public static string ValidationTaskSummaryStartDateLabel = "ValidationTaskSummaryStartDateLabel";
        public static string ValidationTaskSummaryPriorityLabel = "ValidationTaskSummaryPriorityLabel";
        public static string ValidationTaskSummaryDescriptionView = "ValidationTaskSummaryDescriptionView";
        /// <summary>
        /// "ValidationTaskSummaryValidate" begins the validate, validated and ready values, so a
        /// prefix match on it takes all of them.
        /// </summary>
        public static string ValidationTaskSummaryValidateDropDown = "ValidationTaskSummaryValidateDropDown";
        public static string ValidationTaskSummaryValidateCountPanel = "ValidationTaskSummaryValidateCountPanel";
        public static string ValidationTaskSummaryValidateReadyItemsList = "ValidationTaskSummaryValidateReadyItemsList";
        public static string ValidationTaskSummaryValidateReadyItemLocationLabel = "ValidationTaskSummaryValidateReadyItemLocationLabel";
        public static string ValidationTaskSummaryValidateReadyItemsValidateLabel = "ValidationTaskSummaryValidateReadyItemsValidateLabel";
        /// <summary>
        /// The validated values share "ValidationTaskSummaryValidated".
        /// </summary>
        public static string ValidationTaskSummaryValidatedDropDown = "ValidationTaskSummaryValidatedDropDown";
        public static string ValidationTaskSummaryValidatedCountPanel = "ValidationTaskSummaryValidatedCountPanel";
        public static string ValidationTaskSummaryValidatedItemsList = "ValidationTaskSummaryValidatedItemsList";
        public static string ValidationTaskSummaryValidatedItemLocationLabel = "ValidationTaskSummaryValidatedItemLocationLabel";
        public static string ValidationTaskSummaryValidatedItemUndoLabel = "ValidationTaskSummaryValidatedItemUndoLabel";
        /// <summary>
        /// The not-ready values share "ValidationTaskSummaryNotReadyValidate".
        /// </summary>
        public static string ValidationTaskSummaryNotReadyValidateDropDown = "ValidationTaskSummaryNotReadyValidateDropDown";
        public static string ValidationTaskSummaryNotReadyValidateCountHeader = "ValidationTaskSummaryNotReadyValidateCountHeader";
        public static string ValidationTaskSummaryNotReadyValidateItemList = "ValidationTaskSummaryNotReadyValidateItemList";
        public static string ValidationTaskSummaryNotReadyValidateItemLocationLabel = "ValidationTaskSummaryNotReadyValidateItemLocationLabel";
        /// <summary>
        /// The more panel value ends the block.
        /// </summary>
        public static string ValidationTaskSummaryMorePanel = "ValidationTaskSummaryMorePanel";
        
        // TaskCreationList
        public static string TaskCreationListTaskTabLabel = "TaskCreationListTaskTabLabel";
        /// <summary>
        /// The task, recurring task and quick task tab labels share "TaskCreationList".
        /// </summary>
        public static string TaskCreationListRecurringTaskTabLabel = "TaskCreationListRecurringTaskTabLabel";
        public static string TaskCreationListQuickTaskTabLabel = "TaskCreationListQuickTaskTabLabel";
        /// <summary>
        /// The search view and list view share "TaskCreationList".
        /// </summary>
        public static string TaskCreationListSearchView = "TaskCreationListSearchView";
        public static string TaskCreationListView = "TaskCreationListView";
        public static string TaskCreationListGroupHeaderLabel = "TaskCreationListGroupHeaderLabel";
        /// <summary>
        /// The item values share "TaskCreationListItem".
        /// </summary>
        public static string TaskCreationListItemCriticalView = "TaskCreationListItemCriticalView";
        public static string TaskCreationListItemPendingIcon = "TaskCreationListItemPendingIcon";
        public static string TaskCreationListItemTitleLabel = "TaskCreationListItemTitleLabel";
        public static string TaskCreationListItemDueDateIcon = "TaskCreationListItemDueDateIcon";
        public static string TaskCreationListItemDueDateLabel = "TaskCreationListItemDueDateLabel";
        public static string TaskCreationListItemDistributionDateIcon = "TaskCreationListItemDistributionDateIcon";
        public static string TaskCreationListItemDistributionDateLabel = "TaskCreationListItemDistributionDateLabel";
        public static string TaskCreationListItemUpdatedDateIcon = "TaskCreationListItemUpdatedDateIcon";
        public static string TaskCreationListItemUpdatedDateLabel = "TaskCreationListItemUpdatedDateLabel";
        public static string TaskCreationListItemDetailsLabel = "TaskCreationListItemDetailsLabel";
        public static string TaskCreationListItemAssignedToLabel = "TaskCreationListItemAssignedToLabel";
        /// <summary>
        /// The create button value is separate from the item values.
        /// </summary>
        public static string TaskCreationListCreateButton = "TaskCreationListCreateButton";
        /// <summary>
        /// The filter values share "TaskCreationListFilter".
        /// </summary>
        public static string TaskCreationListFilterCreatedByLocationPanel = "TaskCreationListFilterCreatedByLocationPanel";
        /// <summary>
        /// The status, recurring category and type dropdowns share "TaskCreationListFilter".
        /// </summary>
        public static string TaskCreationListFilterStatusDropdown = "TaskCreationListFilterStatusDropdown";
        public static string TaskCreationListFilterRecurringCategoryDropdown = "TaskCreationListFilterRecurringCategoryDropdown";
        public static string TaskCreationListFilterTypeDropdown = "TaskCreationListFilterTypeDropdown";
        public static string TaskCreationListFilterOwnedByPanel = "TaskCreationListFilterOwnedByPanel";
        public static string TaskCreationListFilterAssignToPanel = "TaskCreationListFilterAssignToPanel";
        public static string TaskCreationListFilterCorporateDepartmentPanel = "TaskCreationListFilterCorporateDepartmentPanel";
        public static string TaskCreationListFilterDepartmentPanel = "TaskCreationListFilterDepartmentPanel";
        public static string TaskCreationListFilterCategoryPanel = "TaskCreationListFilterCategoryPanel";
        /// <summary>
        /// The reset and apply buttons share "TaskCreationListFilter".
        /// </summary>
        public static string TaskCreationListFilterResetButton = "TaskCreationListFilterResetButton";
        public static string TaskCreationListFilterApplyButton = "TaskCreationListFilterApplyButton";

        // Export Templates
        public static string ExportTaskDetailLayoutId = "ExportTaskDetailLayout";
        /// <summary>
        /// The export values end in "Layout", "Panel", "Label", "List" or "Item" after "Export".
        /// </summary>
        public static string ExportTaskDetailPanelId = "ExportTaskDetailPanel";
        public static string ExportTaskDetailLabelId = "ExportTaskDetailLabel";
        
        /// <summary>
        /// The article layout and panel share "ExportArticle".
        /// </summary>
        public static string ExportArticleLayoutId = "ExportArticleLayout";
        public static string ExportArticlePanelId = "ExportArticlePanel";
        
        /// <summary>
        /// The validation values share "ExportValidation".
        /// </summary>
        public static string ExportValidationTaskLayoutId = "ExportValidationTaskLayout";
        public static string ExportValidationSurveyResultsLayoutId = "ExportValidationSurveyResultsLayout";
        public static string ExportValidationSurveyResultsPanelId = "ExportValidationSurveyResultsPanel";
        
        /// <summary>
        /// The store visit values share "ExportStoreVisit".
        /// </summary>
        public static string ExportStoreVisitResultsLayoutId = "ExportStoreVisitResultsLayout";
        public static string ExportStoreVisitSurveyResultsLayoutId = "ExportStoreVisitSurveyResultsLayout";
        public static string ExportStoreVisitSurveyResultsPanelId = "ExportStoreVisitSurveyResultsPanel";
        public static string ExportStoreVisitFullReportLayoutId = "ExportStoreVisitFullReportLayout";
        public static string ExportStoreVisitFullReportPanelId = "ExportStoreVisitFullReportPanel";
        
        /// <summary>
        /// The distributed values share "ExportDistributed".
        /// </summary>
        public static string ExportDistributedTaskLayoutId = "ExportDistributedTaskLayout";
        public static string ExportDistributedTaskSurveyLayoutId = "ExportDistributedTaskSurveyLayout";
        public static string ExportDistributedTaskSurveyPanelId = "ExportDistributedTaskSurveyPanel";
        public static string ExportDistributedSurveyQuestionsLabelId = "ExportDistributedSurveyQuestionsLabel";
        public static string ExportDistributedSubtasksLayoutId = "ExportDistributedSubtasksLayout";
        public static string ExportDistributedSubtasksListId = "ExportDistributedSubtasksList";
        public static string ExportDistributedSubtasksItemId = "ExportDistributedSubtasksItem";
        public static string ExportDistributedSubtasksItemTitleLabelId = "ExportDistributedSubtasksItemTitleLabel";
        public static string ExportDistributedSubtasksItemAssignedDueLabelId = "ExportDistributedSubtasksItemAssignedDueLabel";
        
        /// <summary>
        /// "ExportAttachments" begins every value in this group, including the preview image and
        /// name label.
        /// </summary>
        public static string ExportAttachmentsLayoutId = "ExportAttachmentsLayout";
        public static string ExportAttachmentsTitleLayoutId = "ExportAttachmentsTitleLayout";
        public static string ExportAttachmentsListId = "ExportAttachmentsList";
        public static string ExportAttachmentsItemId = "ExportAttachmentsItem";
        public static string ExportAttachmentstPreviewImageId = "ExportAttachmentstPreviewImage";
        public static string ExportAttachmentstNameLabelId = "ExportAttachmentstNameLabel";

        // Ids that the dashboard, store visit detail and corporate task pages name; as above, the
        // value is the name without its Id ending.
        public static string CorporateTasksAttachmentsListEmptyBlock = "CorporateTasksAttachmentsListEmptyBlock";
        /// <summary>
        /// The CorporateTasks values, like DashboardView below, have no Id ending, so their values
        /// equal their names.
        /// </summary>
        public static string CorporateTasksAttachmentsListNoAttachmentsGraphics = "CorporateTasksAttachmentsListNoAttachmentsGraphics";
        public static string CorporateTasksAttachmentsListNoAttachmentsLabel = "CorporateTasksAttachmentsListNoAttachmentsLabel";
        public static string CorporateTasksRequirementsListEmptyBlock = "CorporateTasksRequirementsListEmptyBlock";
        public static string CorporateTasksRequirementsListNoRequirementsGraphics = "CorporateTasksRequirementsListNoRequirementsGraphics";
        /// <summary>
        /// The three numbered labels keep their digit at the end.
        /// </summary>
        public static string CorporateTasksRequirementsListNoRequirementsLabel1 = "CorporateTasksRequirementsListNoRequirementsLabel1";
        public static string CorporateTasksRequirementsListNoRequirementsLabel2 = "CorporateTasksRequirementsListNoRequirementsLabel2";
        public static string CorporateTasksRequirementsListNoRequirementsLabel3 = "CorporateTasksRequirementsListNoRequirementsLabel3";
        /// <summary>
        /// The value spells "DashBoard" with a capital B, so a case-sensitive prefix match on
        /// "Dashboard" does not include it.
        /// </summary>
        public static string DashBoardPageCarouselId = "DashBoardPageCarousel";
        /// <summary>
        /// The dashboard values share "Dashboard".
        /// </summary>
        public static string DashboardActiveTasksLabelId = "DashboardActiveTasksLabel";
        public static string DashboardBarChartPeriodPickerId = "DashboardBarChartPeriodPicker";
        public static string DashboardBoardListItemEndDateLabelId = "DashboardBoardListItemEndDateLabel";
        public static string DashboardBoardListItemParameterTextLabelId = "DashboardBoardListItemParameterTextLabel";
        public static string DashboardBoardListItemStartDateLabelId = "DashboardBoardListItemStartDateLabel";
        public static string DashboardBoardListPopupMenuId = "DashboardBoardListPopupMenu";
        public static string DashboardBoardListTypePickerId = "DashboardBoardListTypePicker";
        public static string DashboardBoardPeriodParameterEndDateValueCalendarButtonId = "DashboardBoardPeriodParameterEndDateValueCalendarButton";
        public static string DashboardBoardPeriodParameterLabelId = "DashboardBoardPeriodParameterLabel";
        public static string DashboardBoardPeriodParameterStartDateValueCalendarButtonId = "DashboardBoardPeriodParameterStartDateValueCalendarButton";
        public static string DashboardBoardPeriodParameterTimeZoneLabelId = "DashboardBoardPeriodParameterTimeZoneLabel";
        public static string DashboardBoardPickerButtonTextLabelId = "DashboardBoardPickerButtonTextLabel";
        public static string DashboardBoardSelectedTitleLabelId = "DashboardBoardSelectedTitleLabel";
        public static string DashboardBoardTitleLabelId = "DashboardBoardTitleLabel";
        public static string DashboardBoardViewsPickerLabelId = "DashboardBoardViewsPickerLabel";
        public static string DashboardColumnChartWithIntervalLabelId = "DashboardColumnChartWithIntervalLabel";
        public static string DashboardListChartResetIconId = "DashboardListChartResetIcon";
        public static string DashboardReportButtonId = "DashboardReportButton";
        public static string DashboardTasksCompletedLabelId = "DashboardTasksCompletedLabel";
        /// <summary>
        /// The dashboard view value equals its name exactly.
        /// </summary>
        public static string DashboardView = "DashboardView";
        /// <summary>
        /// The store visit detail values share "StoreVisitDetail".
        /// </summary>
        public static string StoreVisitDetailCalendarButtonId = "StoreVisitDetailCalendarButton";
        public static string StoreVisitDetailCancelButtonId = "StoreVisitDetailCancelButton";
        public static string StoreVisitDetailCancelLabelId = "StoreVisitDetailCancelLabel";
        public static string StoreVisitDetailOnBeatButtonId = "StoreVisitDetailOnBeatButton";
        public static string StoreVisitDetailOnBeatLabelId = "StoreVisitDetailOnBeatLabel";
        public static string StoreVisitDetailSectionButtonId = "StoreVisitDetailSectionButton";
        public static string StoreVisitDetailSectionLabelId = "StoreVisitDetailSectionLabel";
        public static string StoreVisitDetailStartLabelId = "StoreVisitDetailStartLabel";
        /// <summary>
        /// "StoreVisitListItem" begins this value, as it does the list item values.
        /// </summary>
        public static string StoreVisitListItemListId = "StoreVisitListItemList";
    }
}
