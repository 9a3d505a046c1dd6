/*
 * Drives the app's ticket and calendar screens end to end through the phone fixture that the
 * "Phone" collection shares, so app state left by one test is what the next one starts from. The
 * tests send text commands with Do and poll the rendered screen with WaitFor or WaitUntil. That
 * screen is a dump with one element per line, written as "kind [Name]: text". The static helpers
 * parse the dump: TapBefore, FirstTapBefore and Row find the names to tap, RowText cuts out one
 * list row, and Before compares positions. Due, DueDays and DetailDue rebuild the due texts the
 * ticket pages show from seeded server times and the current UTC time, so the asserts hold on
 * whatever day the tests run.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Forms;
using Xunit;
using ZennoVex.Device;
using ZennoVex.Models.Tickets;

namespace ZennoVex.Tests.Droid
{
    /// <summary>
    /// Tickets and the calendar, each job driven through the app's screens from the side menu.
    /// </summary>
    [Collection("Phone")]
    public class TicketCalendarTests
    {
        /// <summary>
        /// Injected by xUnit as a collection fixture, so this instance and its signed-in app are
        /// shared with every class in the "Phone" collection.
        /// </summary>
        private readonly PhoneFixture _phone;

        public TicketCalendarTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        /// <summary>
        /// Exercises group switching, the status and support group filters, and sorting by title in
        /// both directions on one ticket list.
        /// </summary>
        [Fact]
        public void TicketListSwitchesGroupFiltersByStatusAndGroupAndSortsByTitle()
        {
            // Narrowing to the IT Helpdesk support group is what keeps the stock room ticket off
            // the list checked below.
            Tickets(_phone, "All support groups", "All open", "IT Helpdesk");
            // The list fills after the filter is applied, so the screen is polled until both rows
            // are shown before anything is asserted on it.
            var screen = _phone.WaitUntil(x => x.Contains("Register 2 does not print receipts") && x.Contains("Scanner at checkout 1 loses its connection"));
            Assert.Contains("Register 2 does not print receipts", screen);
            Assert.Contains("Scanner at checkout 1 loses its connection", screen);
            Assert.DoesNotContain("Light in the stock room flickers", screen);
            // Answered (by Alice): its resolution is due on its due date.
            Assert.Matches($@"TicketListItemResolutionDueLabel\]: {DueDays(_phone.Server.Seeded("2026-12-12T08:00:00Z"))}\n", RowText(screen, "Register 2 does not print receipts"));

            // Waiting for row #1 of the sort list makes sure the sort page is up before SortBy
            // waits for its fifth row.
            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("[TicketSortListView#1]");
            SortBy("Title", "Asc");
            // Before needs the first text to be present and above the second, so the poll goes on
            // until the list has re-sorted after the sort popup closed.
            screen = _phone.WaitUntil(x => Before(x, "Register 2 does not", "Scanner at checkout 1"));
            Assert.True(screen.IndexOf("Register 2 does not") < screen.IndexOf("Scanner at checkout 1"), screen);
            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("[TicketSortListView#1]");
            SortBy("Title", "Desc");
            // Descending by title must put the scanner ticket above the register ticket, the
            // reverse of the ascending check.
            screen = _phone.WaitUntil(x => Before(x, "Scanner at checkout 1", "Register 2 does not"));
            Assert.True(screen.IndexOf("Scanner at checkout 1") < screen.IndexOf("Register 2 does not"), screen);
        }

        /// <summary>
        /// Signs in as a user who belongs to no support group and checks that the filter's support
        /// group picker still lists the groups.
        /// </summary>
        [Fact]
        public void AUserInNoSupportGroupCanStillFilterTicketsByEverySupportGroup()
        {
            // Signing out first lets SignInAs start from the sign-in screen; the test ends by
            // signing out again and calling Home.
            _phone.OpenFromMenu("NavigationLogoutCell");
            _phone.SignInAs("bob", "Bob#2026", "Nicht erlauben");
            _phone.OpenFromMenu("NavigationTicketCell");
            var screen = _phone.WaitFor("[TicketListTicketFilterLabel]");
            // The tap names found on this first screen are used again below, after the group
            // switch, so that layout must not have changed in between.
            _phone.Do("tap " + TapBefore(screen, "[TicketListGroupFilterLabel]"));
            _phone.WaitFor("--- dialog");
            _phone.Do("answer All support groups");
            _phone.WaitFor("]: All support groups");
            _phone.Do("tap " + TapBefore(screen, "[TicketListTicketFilterLabel]"));
            _phone.WaitFor("[TicketFilterResetButton]");
            // The filter page loads its options asynchronously. The view model's IsLoading is read
            // on the main thread until it is false; while another page is on top the chain gives
            // null, not false, so the wait goes on.
            _phone.WaitUntil(_ => _phone.OnMain(() => (ZennoVex.Device.Screen.CurrentPage?.BindingContext as ZennoVex.ViewModels.Tickets.TicketFilter.TicketFilterViewModel)?.IsLoading == false));
            // Rendering reads UI elements, so it goes through OnMain like every other read of the
            // view tree here.
            screen = _phone.OnMain(() => _phone.Screen.Render());
            Assert.Contains("]: SUPPORT GROUP", screen);
            _phone.Do("tap " + TapBefore(screen, "]: SUPPORT GROUP"));
            screen = _phone.WaitFor("IT Helpdesk");
            Assert.Contains("]: IT Helpdesk", screen);
            Assert.Contains("]: Facilities", screen);
            // The first cancel closes the support group picker and returns to the filter page; the
            // second closes the filter page and returns to the list.
            _phone.Do("tap PopupBarCancel");
            _phone.WaitFor("[TicketFilterResetButton]");
            _phone.Do("tap PopupBarCancel");
            _phone.WaitFor("[TicketListTicketFilterLabel]");
            _phone.OpenFromMenu("NavigationLogoutCell");
            _phone.WaitFor("[UsernameInput]");
            _phone.Home();
        }

        /// <summary>
        /// Builds a ticket through the create form and then finds it by its group, category and
        /// priority on the requester's list.
        /// </summary>
        [Fact]
        public void CreatedTicketKeepsItsGroupCategoryAndHighPriorityAndIsListedAsRequested()
        {
            Tickets(_phone, "My support groups", "All open", null);
            _phone.Do("tap TicketListItemCreateButton");
            // Sets the group and the category the form starts with; the chip with suffix _3 then
            // shows the category.
            ForHelpdeskAboutSoftware(_phone);
            var screen = _phone.WaitFor("ChipsTagName_3]: Software");
            // An empty entry is rendered as its name, a colon and two spaces, and then its
            // placeholder in parentheses.
            Assert.Contains("entry [CreateTicketTitleEntry]:  (Ticket subject (required))", screen);
            Assert.Contains("editor [CreateTicketDescriptionEditor]:  (Ticket description (required))", screen);
            // Hardware asks for its form; the group picked again resets the category to None, which asks for none.
            _phone.Do("tap CreateTicketCategoryTag");
            _phone.WaitFor("Hardware");
            // The second row of the category list is Hardware, the category that makes the form
            // show its more-information notice.
            _phone.Do("tap list#1");
            _phone.WaitFor("[CreateTicketMoreInformationRequiredLabel]");
            _phone.Do("tap CreateTicketGroupTag");
            _phone.WaitFor("[SelectorCircleItemNameLabel]");
            _phone.Do("tap list#0");
            // Both conditions are waited for together, so the assert does not race the form while
            // it resets the category.
            Assert.DoesNotContain("[CreateTicketMoreInformationRequiredLabel]", _phone.WaitUntil(x => x.Contains("ChipsTagName_3]: None") && !x.Contains("[CreateTicketMoreInformationRequiredLabel]")));
            _phone.Do("tap CreateTicketCategoryTag");
            _phone.WaitFor("Software");
            // The third row of the category list is Software, the same pick that
            // ForHelpdeskAboutSoftware makes.
            _phone.Do("tap list#2");
            _phone.WaitFor("ChipsTagName_3]: Software");
            _phone.Do("tap CreateTicketPriorityTag");
            screen = _phone.WaitFor("]: Urgent");
            // Several unnamed taps stand right above the High option, so the first of that run is
            // taken rather than the last one TapBefore would give.
            _phone.Do("tap " + FirstTapBefore(screen, "]: High"));
            Assert.Contains("]: High", _phone.WaitFor("[CreateTicketPriorityTag]"));

            // A ticket without a subject is turned away by the app.
            _phone.Do("tap PopupBarSave");
            // The alert's caption is printed on the dialog's header line, so the wait returns the
            // screen that holds it.
            Assert.Contains("--- dialog (alert): Required fields", _phone.WaitFor("--- dialog"));
            _phone.Do("answer OK");
            // Fills the two fields whose placeholders say they are required; saving again must
            // then pass.
            _phone.Do("type CreateTicketTitleEntry Printer jams (create test)");
            _phone.Do("type CreateTicketDescriptionEditor Every morning.");
            _phone.Do("tap PopupBarSave");

            // After saving, the list comes back switched to the requester's tickets; the whole
            // screen is passed as the message so a failure shows what was rendered.
            screen = _phone.WaitFor("TicketListGroupFilterLabel]: My requested tickets");
            Assert.True(screen.Contains("TicketListGroupFilterLabel]: My requested tickets"), screen);
            // Sets the filters again from a reset, so the new open ticket is listed whatever
            // filter the saved list kept.
            Tickets(_phone, "My requested tickets", "All open", null);
            Assert.Contains("TicketListItemNameLabel]: Printer jams (create test)", _phone.WaitFor("TicketListItemNameLabel]: Printer jams (create test)"));
            OpenTicket(_phone, "Printer jams (create test)");
            // The detail fills its group and priority after it opens, so both are polled for
            // before the asserts.
            screen = _phone.WaitUntil(x => x.Contains("TicketDetailPriorityValueLabel]: High") && x.Contains("TicketDetailGroupNameLabel]: IT Helpdesk"));
            Assert.Contains("TicketDetailPriorityValueLabel]: High", screen);
            Assert.Contains("TicketDetailGroupNameLabel]: IT Helpdesk", screen);
            _phone.Do("tap " + TapBefore(screen, "]: Full ticket details"));
            Assert.Contains("Software", _phone.WaitFor("Software"));
        }

        /// <summary>
        /// Covers the counters and dropdowns of one ticket's detail, adding and removing followers,
        /// following from the menu, and a comment that moves another ticket from response due to
        /// resolution due.
        /// </summary>
        [Fact]
        public void TicketDetailShowsCommentsAndTimeLogAndTakesTwoFollowersAndLetsOneGo()
        {
            Tickets(_phone, "My support groups", "All open", null);
            var screen = OpenTicket(_phone, "Register 2 does not print receipts");
            // The expected text spans two lines: the Comments header, then its counter label
            // indented by two spaces and showing one.
            Assert.Contains("Comments\n  label [CircleViewTextLabel]: 1", _phone.WaitFor("Comments\n  label [CircleViewTextLabel]: 1"));
            _phone.Do("tap TicketDetailTimeDropdownHeader");
            Assert.Contains("TicketDetailTimeDropdownItemTimeLabel]: 0 hrs 30 min", _phone.WaitFor("0 hrs 30 min"));

            // Each pass adds the next name; the counter with suffix _3 must then read the number
            // added so far, 1 and then 2.
            var followers = new[] { "Bob Keller", "Carol Diaz" };
            for (var added = 1; added <= followers.Length; added++)
            {
                _phone.Do("tap TicketDetailFollowersDropdownHeader");
                _phone.WaitFor("[TicketDetailFollowersDropdownAddFollowerButton]");
                _phone.Do("tap TicketDetailFollowersDropdownAddFollowerButton");
                // The name must stand below a list row of the selector page, so Row finds a row
                // line above it.
                screen = _phone.WaitUntil(x => x.Contains("[CommonItemSelectorPage]") && Before(x, "item [list#", followers[added - 1]));
                // Row returns the name of the last list row at or above the line with the name,
                // e.g. "list#1".
                _phone.Do("tap " + Row(screen, followers[added - 1], "list"));
                _phone.WaitFor($"Followers\n  label [CircleViewTextLabel_3]: {added}");
            }
            _phone.Do("tap TicketDetailFollowersDropdownHeader");
            // The suffix _2 belongs to the second follower's label, so waiting for it makes sure
            // both followers are rendered.
            screen = _phone.WaitFor("FollowersDropdownItemUserNameLabel_2");
            Assert.Contains("FollowersDropdownItemUserNameLabel]: Bob Keller", screen);
            Assert.Contains("FollowersDropdownItemUserNameLabel_2]: Carol Diaz", screen);

            // The close image with suffix _2 removes the second follower; the confirm dialog must
            // be answered before the count drops back to 1.
            _phone.Do("tap TicketDetailFollowersDropdownItemCloseImage_2");
            Assert.Contains("You are about to remove this follower.", _phone.WaitFor("--- dialog (confirm)"));
            _phone.Do("answer Yes");
            Assert.Contains("Followers\n  label [CircleViewTextLabel_3]: 1", _phone.WaitFor("CircleViewTextLabel_3]: 1"));
            // Followed from the ticket's menu, the ticket's menu then offers to unfollow it.
            _phone.Do("tap NavigationBarToolBarItemIcon_3");
            Assert.Contains("Follow ticket", _phone.WaitFor("--- dialog"));
            _phone.Do("answer Follow ticket");
            _phone.WaitFor("Followers\n  label [CircleViewTextLabel_3]: 2");
            // Once the ticket is followed, the same menu offers to unfollow it; Cancel leaves it
            // followed.
            _phone.Do("tap NavigationBarToolBarItemIcon_3");
            Assert.Contains(" Unfollow ", _phone.WaitFor("--- dialog"));
            _phone.Do("answer Cancel");

            // This uses the screen read while the followers were listed; the Comments tap name
            // found on it must still be valid there.
            _phone.Do("tap " + TapBefore(screen, "]: Comments"));
            Assert.Contains("[CommentPage]", _phone.WaitFor("[CommentPage]"));

            // Bob's unanswered ticket, answered by Alice's comment: back on the list (not filtered again) its row
            // shows its resolution due instead of its response due.
            Tickets(_phone, "All support groups", "All open", null);
            // Before the comment the ticket is unanswered, so its row carries the response due
            // label.
            Assert.Contains("TicketListItemDueLabel", RowText(_phone.WaitFor("Light in the stock room flickers"), "Light in the stock room flickers"));
            OpenTicket(_phone, "Light in the stock room flickers");
            // The attachment header shows once the detail has rendered its sections, and the
            // Comments tap is looked up on that screen.
            _phone.Do("tap " + TapBefore(_phone.WaitFor("[TicketDetailAttachmentDropdownHeader]"), "]: Comments"));
            _phone.WaitFor("[TicketDetailAddCommentButton]");
            _phone.Do("tap TicketDetailAddCommentButton");
            _phone.WaitFor("[NewCommentTextEditor]");
            _phone.Do("type NewCommentTextEditor An electrician comes on Thursday.");
            _phone.Do("tap PopupBarSave");
            // Saving returns to the comments page, shown by its create button; cancel then goes
            // back to the ticket detail.
            _phone.WaitFor("[CommentsCreateButton]");
            _phone.Do("tap PopupBarCancel");
            // The pattern is built from the seeded time and the current time, so it shows the days
            // and hours as the detail counts them now.
            var resolutionDue = DetailDue("RESOLUTION DUE IN", _phone.Server.Seeded("2026-12-16T08:00:00Z"));
            Assert.Matches(resolutionDue, _phone.WaitUntil(x => Regex.IsMatch(x, resolutionDue)));
            _phone.Do("tap tap1");
            // Repeated labels in a list get numbered names, so the optional _N suffix matches the
            // row's label whatever its position.
            var rowDue = $@"TicketListItemResolutionDueLabel(_\d+)?\]: {DueDays(_phone.Server.Seeded("2026-12-16T08:00:00Z"))}\n";
            // Only the row's own text is matched, since other rows can carry resolution due labels
            // of their own.
            var row = RowText(_phone.WaitUntil(x => x.Contains("Light in the stock room flickers") && Regex.IsMatch(RowText(x, "Light in the stock room flickers"), rowDue)), "Light in the stock room flickers");
            Assert.Matches(rowDue, row);
            // The answered row must no longer show the response due label next to the resolution
            // due one.
            Assert.DoesNotContain("TicketListItemDueLabel", row);
        }

        /// <summary>
        /// Assigns an agent from the detail and checks that both the detail and the list row show
        /// the agent and the new resolution due.
        /// </summary>
        [Fact]
        public void AssigningAnAgentShowsTheAgentInTheListRow()
        {
            Tickets(_phone, "All support groups", "All open", null);
            // Unanswered: the response is due a day after its creation.
            Assert.Matches($@"TicketListItemDueLabel(_\d+)?\]: {DueDays(_phone.Server.Seeded("2026-12-13T08:00:00Z"))}\n", RowText(_phone.WaitFor("Scanner at checkout 1 loses its connection"), "Scanner at checkout 1 loses its connection"));
            OpenTicket(_phone, "Scanner at checkout 1 loses its connection");
            // Before the assignment the detail shows the response due line.
            var responseDue = DetailDue("RESPONSE DUE IN", _phone.Server.Seeded("2026-12-13T08:00:00Z"));
            var screen = _phone.WaitUntil(x => x.Contains("button [TicketDetailActionButton]: Assign ticket") && Regex.IsMatch(x, responseDue));
            Assert.Contains("button [TicketDetailActionButton]: Assign ticket", screen);
            Assert.Matches(responseDue, screen);
            _phone.Do("tap TicketDetailActionButton");
            _phone.WaitFor("Alice Martin");
            // The first row of the agent picker is the agent the next assert waits for.
            _phone.Do("tap list#0");
            // Assigning answered it: its resolution is due on its due date.
            var resolutionDue = DetailDue("RESOLUTION DUE IN", _phone.Server.Seeded("2026-12-18T08:00:00Z"));
            Assert.Matches(resolutionDue, _phone.WaitUntil(x => x.Contains("Assigned to Alice Martin") && Regex.IsMatch(x, resolutionDue)));
            // The unnamed tap tap1 goes back to the list.
            _phone.Do("tap tap1");

            var row = string.Empty;
            // The row is read again every 300 ms for up to 60 seconds, until it shows the agent
            // label; after that the asserts report the last row read.
            for (var end = DateTime.UtcNow.AddSeconds(60); DateTime.UtcNow < end && !row.Contains("AgentNameLabel"); Thread.Sleep(300))
            {
                row = RowText(_phone.WaitFor("Scanner at checkout 1 loses its connection"), "Scanner at checkout 1 loses its connection");
            }
            Assert.Contains("AgentNameLabel", row);
            // Cutting the row at the agent label checks that the name comes after that label, not
            // just somewhere in the row.
            Assert.Contains("Alice Martin", row.Substring(row.IndexOf("AgentNameLabel")));
            Assert.DoesNotContain("Unassigned", row);
            // Answered, its row shows its resolution due as well.
            Assert.Matches($@"TicketListItemResolutionDueLabel(_\d+)?\]: {DueDays(_phone.Server.Seeded("2026-12-18T08:00:00Z"))}\n", row);
        }

        /// <summary>
        /// Reopens a resolved ticket and resolves it again through the detail's action button,
        /// whose caption changes with the status.
        /// </summary>
        [Fact]
        public void AResolvedTicketIsReopenedAndResolvedAgain()
        {
            Tickets(_phone, "My requested tickets", "Resolved", null);
            // Resolved three days before its due date, its row does not show its resolution as overdue (red).
            _phone.WaitFor("]: New e-mail address for the store");
            // Text colour is not part of the dumped screen, so the label is found in the view tree
            // on the main thread. Single demands exactly one label bound to that ticket, and its
            // colour is compared with the app's RedLightColor resource.
            Assert.False(_phone.OnMain(() => Screen.CurrentPage.Descendants().OfType<Label>()
                .Single(x => x.AutomationId == "TicketListItemResolutionDueLabel" && (x.BindingContext as TicketVm)?.Name == "New e-mail address for the store")
                .TextColor == (Color)Application.Current.Resources["RedLightColor"]));
            OpenTicket(_phone, "New e-mail address for the store");
            Assert.Contains("TicketDetailStatusNameLabel]: Resolved", _phone.WaitFor("TicketDetailStatusNameLabel]: Resolved"));
            // On a resolved ticket the action button reopens it and then offers to resolve it.
            _phone.Do("tap TicketDetailActionButton");
            var screen = _phone.WaitUntil(x => x.Contains("Resolve ticket") && x.Contains("TicketDetailStatusNameLabel]: Reopened"));
            Assert.Contains("TicketDetailStatusNameLabel]: Reopened", screen);

            _phone.Do("tap TicketDetailActionButton");
            // Resolving from the detail returns to the list, and the ticket is still on it.
            screen = _phone.WaitFor("[TicketListListView#0]");
            Assert.Contains("New e-mail address for the store", screen);
            Assert.Contains("TicketListTicketFilterLabel", screen);
        }

        [Fact]
        public void FullTicketDetailShowsCategoryGroupAndPriority()
        {
            Tickets(_phone, "My support groups", "All open", null);
            OpenTicket(_phone, "Register 2 does not print receipts");
            _phone.Do("tap " + TapBefore(_phone.WaitFor("Full ticket details"), "]: Full ticket details"));
            _phone.WaitFor("[TicketFullDetailPage]");
            // The full detail page fills its fields after it opens, so all three values are polled
            // for.
            var screen = _phone.WaitUntil(x => x.Contains("Hardware") && x.Contains("IT Helpdesk") && x.Contains("High"));
            Assert.Contains("Hardware", screen);
            Assert.Contains("IT Helpdesk", screen);
            Assert.Contains("High", screen);
        }

        /// <summary>
        /// Filters the calendar by event type and then resets the filter, so only the chosen type
        /// is listed and afterwards every type is listed again.
        /// </summary>
        [Fact]
        public void CalendarOptionsShowOnlyEventsOfTheChosenType()
        {
            Calendar();
            // Options retries the opening of the options page until it shows the TYPE section.
            var screen = Options("]: TYPE");
            _phone.Do("tap " + TapBefore(screen, "]: TYPE"));
            screen = _phone.WaitFor("]: Event");
            _phone.Do("tap " + TapBefore(screen, "]: Event"));
            _phone.Do("tap CalendarOptionsApplyButton");
            // The meeting must be the first item of the event list and the quick task must be
            // gone, so the wait outlasts the list's rebuild.
            screen = _phone.WaitUntil(x => x.Contains("CalendarEventList#0]:\n    label [CalendarEventItemTitleLabel]: Regional meeting") && !x.Contains("Quick task"));
            Assert.Contains("Regional meeting", screen);
            Assert.DoesNotContain("Quick task", screen);

            // Reset and apply bring the other event types back, which the quick task shows.
            screen = Options("[CalendarOptionsResetButton]");
            _phone.Do("tap CalendarOptionsResetButton");
            _phone.Do("tap CalendarOptionsApplyButton");
            Assert.Contains("Quick task", _phone.WaitFor("Quick task"));
        }

        /// <summary>
        /// Creates an event for two roles, checks the notification roles and finds the event on the
        /// calendar page.
        /// </summary>
        [Fact]
        public void CreatedEventForTwoRolesIsShownInTheMonth()
        {
            Calendar();
            _phone.Do("tap NavigationBarToolBarItemIcon_2");
            // This screen is kept because the assignments tap is looked up on it later, after the
            // title has been typed.
            var screen = _phone.WaitFor("[CreateEventTitleEntry]");
            Assert.Contains("CreateEventDateFromTag", screen);

            // An event without a title is turned away by the app.
            _phone.Do("tap PopupBarSave");
            Assert.Contains("--- dialog (alert): Required fields", _phone.WaitFor("--- dialog"));
            _phone.Do("answer OK");
            // Waiting for the save button followed by a line break makes sure the alert has closed
            // and the form is back.
            _phone.WaitFor("[PopupBarSave]: Save\n");

            _phone.Do("type CreateEventTitleEntry Window cleaning (event test)");
            _phone.Do("tap " + TapBefore(screen, "[AddMoreAssignmentsView]"));
            screen = _phone.WaitFor("Associate");
            // Both roles are looked up on the same screen of the role picker, so both rows must
            // already be rendered together.
            _phone.Do("tap " + Row(screen, "Store Manager", "list"));
            _phone.Do("tap " + Row(screen, "Associate", "list"));
            _phone.Do("tap PopupBarSave");
            screen = _phone.WaitUntil(x => x.Contains("[CreateEventTitleEntry]") && x.Contains("Store Manager") && x.Contains("Associate"));
            Assert.Contains("Store Manager", screen);
            Assert.Contains("Associate", screen);

            // The notification switch shows the roles to notify, the chosen ones at first.
            _phone.Do("toggle SelectorPanelSwitch_2");
            screen = _phone.WaitFor("[Notify:]");
            Assert.Contains("[Notify:]", screen);
            // Searching only after the Notify header checks that the role is listed among the
            // roles to notify, not just in the assignments above.
            Assert.Contains("Associate", screen.Substring(screen.IndexOf("[Notify:]")));
            _phone.WaitFor("[PopupBarSave]: Save\n");
            _phone.Do("tap PopupBarSave");

            _phone.WaitFor("[CalendarPage]");
            screen = _phone.WaitFor("Window cleaning (event test)");
            Assert.True(screen.Contains("[CalendarPage]"), screen);
            Assert.Contains("Window cleaning (event test)", screen);
        }

        /// <summary>
        /// Dates an event in the next month through the date selector and finds it once the
        /// calendar has been swiped on by a month.
        /// </summary>
        [Fact]
        public void AnEventDatedInTheNextMonthIsShownThereAfterSwipingTheCalendarOn()
        {
            // The 15th exists in every month, so AddMonths keeps that day; from any day of
            // December it gives the 15th of the next January.
            var day = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 15).AddMonths(1);
            Calendar();
            _phone.Do("tap NavigationBarToolBarItemIcon_2");
            _phone.WaitFor("[CreateEventTitleEntry]");
            _phone.Do("type CreateEventTitleEntry Inventory count (month test)");
            _phone.Do("tap CreateEventDateFromTag");
            _phone.WaitFor("[DateSelectorSetDueButton]");
            // The right arrow moves the date selector on by a month; its day cells are tapped by
            // their yyyy-MM-dd names.
            _phone.Do("tap calendar_arrow_right.png");
            _phone.Do($"tap {day:yyyy-MM-dd}");
            _phone.Do("tap DateSelectorSetDueButton");
            // The form prints dates as MM/dd/yyyy; the invariant culture keeps the separators
            // fixed whatever the phone's culture.
            var date = day.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            // Splitting on the date gives three parts exactly when the form shows that date twice.
            var screen = _phone.WaitUntil(x => x.Contains("[CreateEventTitleEntry]") && x.Split(date).Length == 3);
            Assert.Equal(2, screen.Split(date).Length - 1);
            _phone.WaitFor("[PopupBarSave]: Save\n");
            _phone.Do("tap PopupBarSave");

            _phone.WaitFor("Regional meeting");
            // With no day picked, the swipe moves the calendar to the next month, whose header is
            // the month name and year joined by an underscore.
            _phone.Do("swipe CalendarEventItemTitleLabel left");
            screen = _phone.WaitFor("Inventory count (month test)");
            Assert.Contains($"{day:MMMM_yyyy}]", screen);
            Assert.Contains("Inventory count (month test)", screen);
        }

        [Fact]
        public void AnEventOfTheMonthOpensItsDetail()
        {
            // The calendar opens on the start day's month, and this first screen decides whether a
            // day cell is already shown.
            var screen = Calendar();
            // Two days tapped in a row each list their own event, and the phone settles after each tap at once (a
            // tapped day had the list rebuilt without end: the device never went quiet). The calendar opens on the
            // month of the start day, the meeting's; Stock-taking, 15 days on, may lie in the next month.
            var meeting = _phone.Server.Seeded("2026-12-15T09:00:00Z");
            // Each tuple gives the day to tap, the title it must list and the title it must not
            // list; the later day comes first, so no day is picked when the swipe is needed.
            foreach (var (date, shown, other) in new[] { (_phone.Server.Seeded("2026-12-30T06:00:00Z"), "Stock-taking", "Regional meeting"), (meeting, "Regional meeting", "Stock-taking") })
            {
                // Day cells are named by their date as yyyy-MM-dd in the invariant culture.
                var day = date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                // A day cell missing from the screen means that day lies in another month than the
                // one shown.
                if (!screen.Contains($"[{day}]"))
                {
                    if (date > meeting)
                    {
                        // With no day picked yet, a swipe moves the calendar on by a month.
                        var month = date.ToString("MMMM_yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        _phone.Do("swipe CalendarEventItemTitleLabel left");
                        screen = _phone.WaitUntil(x => x.Contains($"[{month}]") && x.Contains("]: " + shown));
                        Assert.Contains($"[{month}]", screen);
                    }
                    else
                    {
                        // With a day picked a swipe moves a day: the calendar is opened again, on the start day's month.
                        screen = Calendar();
                    }
                }
                // The tap must return within 15 seconds; Do returns once the phone has settled, so
                // a tap that keeps rebuilding the list would break this limit.
                var watch = System.Diagnostics.Stopwatch.StartNew();
                _phone.Do("tap " + day);
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(15), $"tap {day} took {watch.Elapsed}");
                // The picked day's line must end its text with "(selected)" before the list is
                // checked.
                screen = _phone.WaitUntil(x => System.Text.RegularExpressions.Regex.IsMatch(x, $@"\[{day}\]: [^\n]*\(selected\)") && x.Contains("]: " + shown) && !x.Contains("]: " + other));
                Assert.Matches($@"\[{day}\]: [^\n]*\(selected\)", screen);
                Assert.Matches(@"\[CalendarEventItemTitleLabel[_\d]*\]: " + shown, screen);
                Assert.DoesNotContain("]: " + other, screen);
            }
            // The meeting's row is found in the event list, so the tap opens its detail page.
            _phone.Do("tap " + Row(screen, "Regional meeting", "CalendarEventList"));
            // The detail fills its fields after it opens, so all four texts are polled for.
            screen = _phone.WaitUntil(x => new[] { "Regional Manager, Store Manager", "EventDetailEventTitleLabel]: Regional meeting", "All store managers of the North Region.", "North Region / Harbour Street Store" }.All(x.Contains));
            Assert.Contains("[EventDetailPage]", screen);
            Assert.Contains("EventDetailEventTitleLabel]: Regional meeting", screen);
            Assert.Contains("All store managers of the North Region.", screen);
            Assert.Contains("North Region / Harbour Street Store", screen);
        }

        /// <summary>
        /// The ticket list from the side menu, switched to the group, filtered by the status
        /// (and the support group, or all when null).
        /// </summary>
        internal static void Tickets(PhoneFixture phone, string group, string status, string supportGroup)
        {
            // Opening from the side menu first makes this work from any page a test has left open.
            phone.OpenFromMenu("NavigationTicketCell");
            var screen = phone.WaitFor("[TicketListTicketFilterLabel]");
            // The group filter's tap target is the unnamed tap printed above its label; answering
            // the dialog with the group's text picks it.
            phone.Do("tap " + TapBefore(screen, "[TicketListGroupFilterLabel]"));
            phone.WaitFor("--- dialog");
            phone.Do("answer " + group);
            phone.WaitFor("]: " + group);
            // The tap name found on the first screen is used again after the group switch.
            phone.Do("tap " + TapBefore(screen, "[TicketListTicketFilterLabel]"));
            phone.WaitFor("[TicketFilterResetButton]");
            // Resetting clears any filter an earlier test applied, so only the status and support
            // group given here take effect.
            phone.Do("tap TicketFilterResetButton");
            phone.Do("tap TicketFilterStatusDropdownHeader");
            // The Closed option is waited for so that the status list is rendered before the
            // wanted status is looked up.
            screen = phone.WaitFor("]: Closed");
            phone.Do("tap " + TapBefore(screen, "]: " + status));
            // With null the support group filter stays as the reset left it.
            if (supportGroup != null)
            {
                screen = phone.WaitFor("]: SUPPORT GROUP");
                phone.Do("tap " + TapBefore(screen, "]: SUPPORT GROUP"));
                screen = phone.WaitFor(supportGroup);
                phone.Do("tap " + Row(screen, supportGroup, "list"));
                phone.WaitFor("]: " + supportGroup);
            }
            phone.Do("tap TicketFilterApplyButton");
            // The first list row shows once the filtered list has loaded.
            phone.WaitFor("[TicketListListView#0]");
        }

        /// <summary>The calendar's options page once it shows the text.</summary>
        private string Options(string text)
        {
            _phone.Do("tap NavigationBarToolBarItemIcon");
            var screen = _phone.WaitFor(text);
            // The loop runs only when the returned screen lacks the text, for up to three more
            // openings; the last screen is returned either way.
            for (var tries = 0; !screen.Contains(text) && tries < 3; tries++)
            {
                // An opening may show "Content not available" (left as it is, reported); the
                // options show on a later opening.
                _phone.Do("tap PopupBarCancel");
                _phone.WaitFor("[CalendarPage]");
                _phone.Do("tap NavigationBarToolBarItemIcon");
                screen = _phone.WaitFor(text);
            }
            return screen;
        }

        /// <summary>On the new ticket page, the support group IT Helpdesk and the category Software picked.</summary>
        internal static void ForHelpdeskAboutSoftware(PhoneFixture phone)
        {
            phone.Do("tap CreateTicketForTag");
            phone.WaitFor("IT Helpdesk");
            // The first row of the group list is IT Helpdesk and the third row of the category
            // list is Software.
            phone.Do("tap list#0");
            phone.Do("tap CreateTicketCategoryTag");
            phone.WaitFor("Software");
            phone.Do("tap list#2");
        }

        /// <summary>The ticket's detail, opened from its row once the list shows it.</summary>
        internal static string OpenTicket(PhoneFixture phone, string title)
        {
            // Row finds the list row of the TicketListListView that shows the title; the detail is
            // open once its action button shows.
            phone.Do("tap " + Row(phone.WaitFor(title), title, "TicketListListView"));
            return phone.WaitFor("[TicketDetailActionButton]");
        }

        private void SortBy(string field, string order)
        {
            // Waiting for the fifth sort row makes sure the sort rows are rendered before one of
            // them is read.
            var screen = _phone.WaitFor("[TicketSortListView#4]");
            var row = RowText(screen, "]: " + field);
            // Takes the field's row and its first icon line for the order, such as "tap
            // [TicketSortItemAscIcon_2]".
            var icon = row.Split('\n').Select(x => x.Trim()).First(x => x.StartsWith("tap [TicketSortItem" + order + "Icon"));
            // Substring drops the leading "tap [" and the closing bracket: "tap
            // [TicketSortItemAscIcon_2]" gives "TicketSortItemAscIcon_2".
            _phone.Do("tap " + icon.Substring(5, icon.Length - 6));
            _phone.Do("tap PopupBarSave");
            _phone.WaitFor("[TicketListListView#1]");
        }

        private string Calendar()
        {
            _phone.OpenFromMenu("NavigationCalendarCell");
            // The seeded meeting marks that the calendar's event list has loaded; its screen is
            // returned for the tests to read.
            return _phone.WaitFor("Regional meeting");
        }

        /// <summary>Whether the screen shows the first text above the second.</summary>
        private static bool Before(string screen, string first, string second) => screen.IndexOf(first) >= 0 && screen.IndexOf(first) < screen.IndexOf(second);

        /// <summary>The name of the list row (list#N) that shows the text.</summary>
        private static string Row(string screen, string text, string list)
        {
            var lines = screen.Split('\n');
            // If the text is on no line the index is -1, nothing is taken and Last throws.
            var at = Array.FindIndex(lines, x => x.Contains(text));
            var item = lines.Take(at + 1).Last(x => x.Contains("item [" + list + "#"));
            // The name is what stands between the row line's first brackets: "  item [list#3]: x"
            // gives "list#3".
            return item.Substring(item.IndexOf('[') + 1, item.IndexOf(']') - item.IndexOf('[') - 1);
        }

        /// <summary>The sign and the whole days from now to a due date, as the ticket pages count them.</summary>
        private static (string Sign, int Days) Due(DateTime due)
        {
            // Rounding to whole minutes first means a span a few seconds short of a day still
            // counts as a full day.
            var minutes = Math.Round((due - DateTime.UtcNow).TotalMinutes);
            // The days come from the absolute span and the sign is kept apart: due 2 days, 5 hours
            // and 40 minutes ago gives -3220 minutes, so "-" and 2.
            return (minutes < 0 ? "-" : string.Empty, TimeSpan.FromMinutes(Math.Abs(minutes)).Days);
        }

        /// <summary>The ticket detail's due line as a pattern: the label, then the days (none under one) and the hours.</summary>
        private static string DetailDue(string label, DateTime due)
        {
            var (sign, days) = Due(due);
            // Days under one are left out and "days?" accepts the singular, so one day and seven
            // hours gives a pattern that matches "1 day, 7 hrs". The label is always matched
            // against the resolution date label, also for the response due line.
            return $@"\]: {label}\n\s*label \[TicketDetailResolutionDateLabel\]: {sign}{(days > 0 ? $"{days} days?, " : "")}\d+ hrs?";
        }

        /// <summary>A due date as a ticket row shows it, e.g. "-2 days".</summary>
        private static string DueDays(DateTime due)
        {
            var (sign, days) = Due(due);
            // Only exactly one day is singular: 1 gives "1 day", and a due date 2 days ago gives
            // "-2 days".
            return $"{sign}{days} {(days == 1 ? "day" : "days")}";
        }

        /// <summary>The lines of the list row that shows the text.</summary>
        private static string RowText(string screen, string text)
        {
            var lines = screen.Split('\n');
            // The row holds the first line that contains the text; the row starts at the nearest
            // item line at or above it.
            var at = Array.FindIndex(lines, x => x.Contains(text));
            var start = Array.FindLastIndex(lines, at, x => x.TrimStart().StartsWith("item ["));
            // The row ends at the next item line or at the first line that is not indented by four
            // spaces. With no such line, the row runs to the end of the screen.
            var end = Array.FindIndex(lines, at + 1, x => x.TrimStart().StartsWith("item [") || !x.StartsWith("    "));
            // For an item line followed by two indented labels and then the next item line, the
            // row is the item line and its two labels.
            return string.Join("\n", lines.Skip(start).Take((end < 0 ? lines.Length : end) - start));
        }

        /// <summary>The name of the last unnamed tap printed before the text (the panel around it).</summary>
        private static string TapBefore(string screen, string text)
        {
            var lines = screen.Split('\n');
            var at = Array.FindIndex(lines, x => x.Contains(text));
            // The assert prints the whole screen when the text is missing, or when it is on the
            // very first line with no tap above it.
            Assert.True(at > 0, $"no '{text}' on:\n{screen}");
            var tap = lines.Take(at).Last(x => x.TrimStart().StartsWith("tap [tap"));
            // Trim and Substring drop the indent and the leading "tap [", and the bracket is
            // trimmed off the end: "  tap [tap12]" gives "tap12".
            return tap.Trim().Substring(5).TrimEnd(']');
        }

        /// <summary>The first of the unnamed taps printed right before the text (a row and its panel).</summary>
        private static string FirstTapBefore(string screen, string text)
        {
            var lines = screen.Split('\n');
            var at = Array.FindIndex(lines, x => x.Contains(text));
            // The loop walks up over the run of tap lines that stand directly above the text: with
            // tap4 and tap5 right above it, the result is tap4.
            while (at > 0 && lines[at - 1].TrimStart().StartsWith("tap [tap"))
            {
                at--;
            }
            return lines[at].Trim().Substring(5).TrimEnd(']');
        }
    }
}
