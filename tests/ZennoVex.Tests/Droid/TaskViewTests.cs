using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Splat;
using Xunit;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.TaskViews;
using ZennoVex.Services.Data.Services.Common;
using ZennoVex.ViewModels.TaskViews;

namespace ZennoVex.Tests.Droid
{
    /// <summary>The options of a task view change what the Tasks page lists.</summary>
    [Collection("Phone")]
    public class TaskViewTests
    {
        private readonly PhoneFixture _phone;

        public TaskViewTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        [Fact]
        public void TheDueDateOptionChangesWhatTheTasksPageLists()
        {
            _phone.OpenFromMenu("NavigationTasksCell");
            _phone.WaitFor("[TaskViewPageFilterLabel]");
            _phone.Do("tap TaskViewPageFilterLabel");
            _phone.WaitFor("[IconTitleTextPanelTextLabel]");
            _phone.Do("tap tap1");
            Menu.TapNear(_phone, "[IconTitleCounterPanelTitleLabel]: Overdue");
            _phone.WaitFor("[IconTitleTextPanelTextLabel]: Overdue");
            _phone.Do("tap TaskViewOptionsApplyButton");
            var overdue = _phone.WaitUntil(x => x.Contains(": Critical tasks") && x.Contains("Count the cash registers") && !x.Contains("Rearrange the winter display"));
            Assert.Contains("Count the cash registers", overdue);
            Assert.DoesNotContain("Rearrange the winter display", overdue);

            _phone.Do("tap TaskViewPageFilterLabel");
            _phone.WaitFor("[TaskViewOptionsResetButton]");
            _phone.Do("tap TaskViewOptionsResetButton");
            _phone.WaitFor("[IconTitleTextPanelTextLabel]: Upcoming");
            _phone.Do("tap TaskViewOptionsApplyButton");
            var upcoming = _phone.WaitUntil(x => x.Contains(": Upcoming tasks") && x.Contains("Rearrange the winter display"));
            Assert.Contains("Rearrange the winter display", upcoming);
            Assert.Contains(": Upcoming tasks", upcoming);

            // With the closed ones, the closed price labels task reads who completed it and when; then the open view again.
            _phone.Do("tap TaskViewPageNameLabel");
            Menu.TapNear(_phone, ": My tasks incl. closed");
            Menu.TapNear(_phone, ": Order new price labels");
            var closed = _phone.WaitUntil(x => x.Contains("[DistributedTaskDetailTitleLabel]: Order new price labels") && Regex.IsMatch(x, @"COMPLETED ON\r?\n\s*label")).Replace("\r", string.Empty);
            Assert.Matches(@"COMPLETED BY\n.*: Alice Martin\n", closed);
            Assert.Matches($@"COMPLETED ON\n.*: {_phone.Server.SeededDay("2026-12-03T15:00:00Z")} at 15:00", closed);
            _phone.OpenFromMenu("NavigationTasksCell");
            _phone.Do("tap TaskViewPageNameLabel");
            Menu.TapNear(_phone, ": My open tasks");
            _phone.WaitFor("[My_open_tasks]");
        }

        [Fact]
        public void TheDueDateSortTurnsTheOrderOfTheTasksPageAround()
        {
            _phone.OpenFromMenu("NavigationTasksCell");
            Filter("[TaskViewPageFilterLabel]", "]: DUE", "]: Next 6 days", "TextLabel]: Next 6 days");
            var first = SortByDueDate(null);
            Assert.Equal(Ascending(), first);
            var second = SortByDueDate(first);
            Assert.NotEqual(first, second);
            Assert.Equal(Ascending(), second);
            Reset();
        }

        [Fact]
        public void ThePriorityFilterListsOnlyTasksOfTheChosenPriority()
        {
            _phone.OpenFromMenu("NavigationTasksCell");
            Filter("Rearrange the winter display", "]: PRIORITY", "]: High", "TextLabel_2]: High");
            var high = _phone.WaitFor("Count the cash registers");
            for (var end = DateTime.UtcNow.AddSeconds(60); high.Contains("Rearrange the winter display") && DateTime.UtcNow < end; Thread.Sleep(300))
            {
                high = _phone.WaitFor("Count the cash registers");
            }
            Assert.Contains("Safety audit at Market Square", high);
            Assert.DoesNotContain("Rearrange the winter display", high);
            Reset();
            Assert.Contains("Rearrange the winter display", _phone.WaitFor("Rearrange the winter display"));
        }

        /// <summary>A later departments sync asks for the changes since its stored date and keeps the departments left out.</summary>
        [Fact]
        public void ALaterDepartmentsSyncKeepsTheDepartmentsItsAnswerLeavesOut()
        {
            var departments = Locator.Current.GetService<IDistributionDepartmentService>();
            Assert.NotEmpty(departments.SynchronizeAll().Result);
            // Stored by an earlier answer and unchanged since, so the next answer leaves it out.
            Locator.Current.GetService<IDistributionDepartmentDataService>().Insert(new DistributionDepartment { Id = "kept-department", Name = "Kept department" }).Wait();
            departments.SynchronizeAll().Wait();
            Assert.Contains("Kept department", departments.GetAll().Result.Select(x => x.Name));
        }

        [Fact]
        public void ADepartmentManagersDepartmentsBoardListsTheDepartmentsAndADepartmentsTasks()
        {
            _phone.OpenFromMenu("NavigationLogoutCell");
            _phone.SignInAs("dave", "Dave#2026", "Don't allow");
            try
            {
                _phone.WaitFor("DashboardSectionItemTitleLabel_5");
                var board = string.Empty;
                for (var end = DateTime.UtcNow.AddSeconds(60); !board.Contains("[Visual_Merchandising]") && DateTime.UtcNow < end;)
                {
                    // A tap before the boards have settled is let go, as a finger's would be.
                    _phone.Do("tap DashboardBoardItemButtonDepartment_tasks");
                    Thread.Sleep(2000);
                    board = _phone.OnMain(() => _phone.Screen.Render()).Replace("\r", string.Empty);
                }
                board = _phone.WaitUntil(x => x.Contains("]: Open tasks of my departments") && x.Contains("[Safety]: Safety") && Regex.IsMatch(x.Replace("\r", string.Empty), @": 3\n\s*label \[DashboardSectionItemTitleLabel_\d+\]: Next 6 days")).Replace("\r", string.Empty);
                Assert.Contains("]: Open tasks of my departments", board);
                Assert.Matches(@": 3\n\s*label \[DashboardSectionItemTitleLabel_\d+\]: Next 6 days", board);
                Assert.Contains("[Safety]: Safety", board);

                var lines = board.Split('\n');
                _phone.Do("tap " + lines.Take(Array.FindIndex(lines, x => x.Contains("[Visual_Merchandising]"))).Last(x => x.Contains("item [list_2#")).Trim().Substring(6).TrimEnd(':', ']'));
                // Its own counts: none in the next 6 days (the board's 3 are not its own), its one task today.
                static string Department(string screen) => screen.Replace("\r", string.Empty).Substring(Math.Max(0, screen.Replace("\r", string.Empty).IndexOf("In Visual Merchandising")));
                var counts = new[] { @": 0\n\s*label \[DashboardSectionItemTitleLabel_\d+\]: Next 6 days", @": 1\n\s*label \[DashboardSectionItemTitleLabel_\d+\]: Today" };
                var department = _phone.WaitUntil(x => x.Contains("In Visual Merchandising") && counts.All(count => Regex.IsMatch(Department(x), count)));
                Assert.All(counts, count => Assert.Matches(count, Department(department)));
                _phone.Do("tap " + TapBefore(_phone.WaitFor("]: Today"), "]: Today"));
                Assert.Contains("[TaskCellDepartmentLabel]: Visual Merchandising", _phone.WaitFor("Rearrange the winter display"));

                // His tasks with the closed ones: the shelf layout photo he completed.
                _phone.OpenFromMenu("NavigationTasksCell");
                _phone.WaitFor("[TaskViewPageFilterLabel]");
                _phone.Do("tap TaskViewPageNameLabel");
                _phone.Do("tap " + Regex.Match(_phone.WaitFor("]: My tasks incl. closed"), @"item \[(\S+)\]:\s*label \[\S+\]: My tasks incl. closed").Groups[1].Value);
                Assert.Contains("]: Photograph the new shelf layout", _phone.WaitFor("]: Photograph the new shelf layout"));
            }
            finally
            {
                _phone.OpenFromMenu("NavigationLogoutCell");
                _phone.WaitFor("[UsernameInput]");
                _phone.Home();
            }
        }

        [Fact]
        public void AShownTasksUpdateLeavesTheTasksPagesSavedSearchAndPageSize()
        {
            _phone.OpenFromMenu("NavigationTasksCell");
            _phone.WaitFor("Count the cash registers");
            var page = _phone.OnMain(() => ZennoVex.Device.Screen.CurrentPage.BindingContext) as TaskViewsViewModel;
            var id = _phone.OnMain(() => page.TaskItemSource.First(x => x.Title == "Count the cash registers").Id);
            var before = _phone.OnMain(() => Locator.Current.GetService<ITaskViewService>().GetOptions()).Result;
            // As the page does when a task it shows was changed: its state read again.
            ((System.Threading.Tasks.Task)typeof(TaskViewsViewModel).GetMethod("OnTaskUpdated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { id, null })).Wait();
            var after = _phone.OnMain(() => Locator.Current.GetService<ITaskViewService>().GetOptions()).Result;
            Assert.Equal(before.SearchText, after.SearchText);
            Assert.Equal(before.Take, after.Take);
        }

        /// <summary>The Tasks page's options opened once it shows the text, the option's value chosen (its panel then shows it) and applied.</summary>
        private void Filter(string shown, string option, string value, string panel)
        {
            _phone.WaitFor(shown);
            _phone.Do("tap TaskViewPageFilterLabel");
            _phone.Do("tap " + TapBefore(_phone.WaitFor(option), option));
            _phone.Do("tap " + TapBefore(_phone.WaitFor(value), value));
            _phone.WaitFor(panel);
            _phone.Do("tap TaskViewOptionsApplyButton");
        }

        private void Reset()
        {
            _phone.Do("tap TaskViewPageFilterLabel");
            _phone.WaitFor("[TaskViewOptionsResetButton]");
            _phone.Do("tap TaskViewOptionsResetButton");
            _phone.WaitFor("[IconTitleTextPanelTextLabel]: Upcoming");
            _phone.Do("tap TaskViewOptionsApplyButton");
        }

        /// <summary>
        /// The sort page opened from the Tasks page's toolbar (tapped again where the page that had just come back
        /// let the tap go; seen on two cores) and the due date's last order tapped (the
        /// chosen order shows none); whether the Tasks page then lists the nearer visit first, once that
        /// differs from the order before.
        /// </summary>
        private bool? SortByDueDate(bool? before)
        {
            var sort = _phone.TapUntil(() => _phone.Do("tap NavigationBarToolBarItemIcon"), x => x.Contains("[Work_effort]"));
            _phone.Do("tap " + TapBefore(sort, "[Work_effort]"));
            bool? nearerFirst = null;
            for (var end = DateTime.UtcNow.AddSeconds(60); (nearerFirst == null || nearerFirst == before) && DateTime.UtcNow < end; Thread.Sleep(300))
            {
                var screen = _phone.WaitFor("Safety audit");
                nearerFirst = screen.Contains("[TaskViewsPage]") && screen.Contains("Monthly store check") ? screen.IndexOf("Monthly store check") < screen.IndexOf("Safety audit") : null;
            }
            return nearerFirst;
        }

        /// <summary>Whether the sort order the Tasks page keeps is ascending, which lists the nearer visit first.</summary>
        private bool? Ascending()
        {
            return _phone.OnMain(() => Locator.Current.GetService<ITaskViewService>().GetOptions()).Result.Sorting.Order == Order.Ascending;
        }

        /// <summary>The name of the last unnamed tap printed before the text's last line (the panel around it).</summary>
        private static string TapBefore(string screen, string text)
        {
            var lines = screen.Split('\n');
            var tap = lines.Take(Array.FindLastIndex(lines, x => x.Contains(text))).Last(x => x.TrimStart().StartsWith("tap [tap"));
            return tap.Trim().Substring(5).TrimEnd(']');
        }
    }
}
