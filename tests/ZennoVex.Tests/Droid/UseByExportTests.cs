/*
 * Exercises the app's use-by checklist, PDF exports, offline queue and store switching by driving
 * its screens through the shared PhoneFixture. The fixture takes text commands such as "tap",
 * "type", "answer" and "back", and each test reads the rendered screen text, in which a control
 * appears as [AutomationId]: text. Exports are checked twice: the preview page must show, and the
 * PDF must appear under the device data folder's cache/attachments. The Export, Inspection and
 * Location helpers are shared by several tests. Tests that change device state put it back in
 * finally blocks, because the next test in the "Phone" collection starts from whatever this one
 * leaves.
 */
using System.IO;
using System.Threading;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xunit;
using ZennoVex.Device;
using AndroidContext = Android.Content.Context;

namespace ZennoVex.Tests.Droid
{
    /// <summary>Use-by checklists, exports and the offline queue, driven through the screens.</summary>
    [Collection("Phone")]
    public class UseByExportTests
    {
        /// <summary>
        /// The one fixture shared by every class in the "Phone" collection; xUnit runs that
        /// collection's tests one at a time, so they see each other's app state.
        /// </summary>
        private readonly PhoneFixture _phone;

        public UseByExportTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        [Fact]
        public void AUseByDateIsEnteredAndAProductReducedInTheChecklistAndTheServerKeepsBoth()
        {
            // The second argument is the marker waited for, so the checklist page has loaded
            // before anything is tapped.
            _phone.OpenFromMenu("NavigationUseByCell", "[UseByInspectionSubmitButton]");
            _phone.Do("tap UseByInspectionCategoriesItemNameLabel");
            // Waiting for the second cell's button shows the product list is filled before the
            // first cell's date button is tapped.
            _phone.WaitFor("[UseByProductCellPrimaryActionButton_2]");

            // A week ahead: the calendar opens on this month, so in its last week the day is a month further on.
            var useBy = System.DateTime.Today.AddDays(7);
            _phone.Do("tap UseByProductCellPrimaryActionButton");
            // Calendar day cells carry the date as yyyy-MM-dd in their ids, so today's cell shows
            // the calendar is open.
            _phone.WaitFor($"[{System.DateTime.Today:yyyy-MM-dd}]");
            // Seven days cross at most one month boundary, so one arrow tap is enough: a 28th plus
            // 7 lands on the 4th of the next month, and the calendar must move on once.
            if (useBy.Month != System.DateTime.Today.Month)
            {
                _phone.Do("tap calendar_arrow_right.png");
            }
            _phone.WaitFor($"[{useBy:yyyy-MM-dd}]");
            _phone.Do($"tap {useBy:yyyy-MM-dd}");
            // The cell shows the chosen date as MM/dd/yyyy, which proves the pick was taken before
            // the reduce action starts.
            _phone.WaitFor($"[UseByProductCellDateValueLabel]: {useBy:MM/dd/yyyy}");
            // A tap while the date is still being kept is let go, as a finger's would be: the actions
            // are opened and the item tapped until the product shows reduced.
            var screen = string.Empty;
            // The loop polls for up to 60 seconds. Because screen starts empty, the first pass
            // taps the product's secondary button, and later passes tap the action item once the
            // sheet is rendered.
            for (var end = System.DateTime.UtcNow.AddSeconds(60); !screen.Contains("[UseByProductCellPrimaryActionButton_2]: Reduced") && System.DateTime.UtcNow < end;)
            {
                _phone.Do(screen.Contains("[UseByChecklistSecondaryActionsItemLabel]") ? "tap UseByChecklistSecondaryActionsItemLabel" : "tap UseByProductCellSecondaryActionButton_2");
                Thread.Sleep(2000);
                // Rendering reads the UI tree, so it goes through OnMain and runs on the main
                // thread.
                screen = _phone.OnMain(() => _phone.Screen.Render());
            }
            // Both checks run on the same final screen, so reducing the product must not have
            // dropped the date.
            Assert.Contains($"[UseByProductCellDateValueLabel]: {useBy:MM/dd/yyyy}", screen);
            Assert.Contains("[UseByProductCellPrimaryActionButton_2]: Reduced", screen);
        }

        [Fact]
        public void ATasksDetailsAreExportedToAPdfThatIsShownAndKeptOnTheDevice()
        {
            _phone.Home();
            var dashboard = _phone.WaitFor("Count the cash registers");
            // Group 1 captures the id of the list item whose title label reads the seeded task's
            // name. That item is tapped, rather than the label, to open the task.
            _phone.Do($"tap {Regex.Match(dashboard, @"item \[(\S+)\]:\s*label \[TaskCellTitleLabel\S*\]: Count the cash registers").Groups[1].Value}");
            // The second toolbar icon appearing shows the task page and its bar have loaded.
            _phone.WaitFor("[NavigationBarToolBarItemIcon_2]");
            // The export icon: the navigation bar's toolbar item whose image is named so.
            _phone.OnMain(() =>
            {
                // The element tagged ToolbarButtonItemExport is only the image, so its parent View
                // carries the tap recognizers. ToList takes a copy before the handlers run, and
                // return 0 exists only because OnMain expects a result.
                var icon = (View)Screen.CurrentPage.Descendants().First(x => x.AutomationId == "ToolbarButtonItemExport").Parent;
                foreach (var tap in icon.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                {
                    tap.SendTapped(icon);
                }
                return 0;
            });
            var options = _phone.WaitFor("[ExportTaskDetailPanel]");
            // A task's export options are a panel with no save bar.
            Assert.DoesNotContain("[PopupBarSave]", options);

            _phone.Do("tap ExportTaskDetailPanel");
            Assert.Contains("[PdfPreviewPage]", _phone.WaitFor("[PdfPreviewPage]"));
            // The kept file is named "Task " followed by the task's title.
            var kept = Path.Combine(AndroidContext.DataFolder, "cache", "attachments", "Task Count the cash registers.pdf");
            // The predicate ignores the screen and polls the file system until the PDF has been
            // written.
            _phone.WaitUntil(_ => File.Exists(kept));
            Assert.True(File.Exists(kept));
            // The PDF's description is the seeded task's, as the task page shows it.
            Assert.Contains("(Description: Count every register at closing and note any difference.)", File.ReadAllText(kept));
        }

        [Fact]
        public void ACorporateTasksDetailsAndItsDistributedTasksAnsweredSurveyAndSubtaskAreExportedAndKept()
        {
            _phone.OpenFromMenu("NavigationTasksCreationCell");
            Menu.TapNear(_phone, ": Set up the Christmas windows");
            _phone.WaitFor("[CorporateTaskDetailRequirementsHeaderPanel]");
            // After the details export, closing the preview and cancelling the options returns to
            // the corporate task page.
            Export("ExportTaskDetailPanel", "Task Set up the Christmas windows.pdf");
            _phone.Do("tap NavigationClose");
            _phone.Do("tap PopupBarCancel");

            // The Harbour Street store's task: its form answered.
            Menu.TapNear(_phone, ": Distributed to location");
            // Waiting for a second row means the location tree is filled before its first row is
            // tapped.
            _phone.WaitFor("[CorporateTaskLocationTreeListView#1]");
            _phone.Do("tap CorporateTaskLocationTreeListView#0");
            // Both the store label and the requirement header must be present, so the tap below
            // hits the right distributed task.
            _phone.WaitUntil(screen => screen.Contains("[DistributedTaskDetailLocationLabel]: Harbour Street Store") && screen.Contains("[TaskDetailRequirementHeader]"));
            _phone.Do("tap TaskDetailRequirementHeader");
            Menu.TapNear(_phone, "[CustomFormRequirementTitleLabel]");
            _phone.WaitFor("[CustomFormsDoneButton]");
            Menu.TapNear(_phone, ": Yes");
            // Done is tapped until the distributed task page returns, which shows the answered
            // form was saved.
            _phone.TapDone(x => x.Contains("[DistributedTaskDetailPage]"));

            // The option's id is the form's title with spaces as underscores. Export retries until
            // the server's answer makes this option appear.
            Export("Fill_in_the_safety_audit_(results)", "Safety audit results.pdf");
            // Closing the preview leaves the options page open, so Export does not tap the toolbar
            // icon again.
            _phone.Do("tap NavigationClose");
            Export("ExportDistributedSubtasksItem_2", "Subtask Dress the right window.pdf");
        }

        [Fact]
        public void AStoreVisitsAnswersAreExportedAsItsResultsAndKept()
        {
            _phone.OpenFromMenu("NavigationStoreVisitCell", ": Location: Harbour Street Store");
            _phone.TapUntil(() => Menu.TapNear(_phone, ": Location: Harbour Street Store"), x => x.Contains("[StoreVisitSummaryConductButton]"));
            _phone.Do("tap StoreVisitSummaryConductButton");
            // Conducting a visit may first raise a dialog, and the returned screen shows which
            // marker came first.
            if (_phone.WaitFor("--- dialog", "Is the entrance clean?").Contains("--- dialog"))
            {
                _phone.Do("answer OK");
            }
            _phone.WaitFor("Is the entrance clean?");
            Menu.TapNear(_phone, ": Yes");
            _phone.TapDone(x => x.Contains("[StoreVisitSummaryPage]"));
            // Part of its four questions answered (its price labels never are): its section is left and counts them.
            Assert.Contains("[1_section_left_to_complete]", _phone.WaitFor("[1_section_left_to_complete]"));
            Menu.TapNear(_phone, "[Questions]: Questions");
            // The pattern allows 1 to 3 of 4: some answers were given, but the price labels keep
            // the count below 4.
            Assert.Matches(@"StatusLabel\]: [1-3]/4", _phone.WaitUntil(x => Regex.IsMatch(x, @"StatusLabel\]: [1-3]/4")));
            _phone.Do("back");

            Export("ExportStoreVisitSurveyResultsPanel", "Monthly store check results.pdf");
            // The full reports print a visit's status as the app names it: this one's, then the seeded completed #4002's.
            _phone.Do("tap NavigationClose");
            // The pattern accepts either status name, since this visit's status depends on what
            // the server has recorded.
            Assert.Matches(@"\(Status: (InProgress|Completed)\)", Export("ExportStoreVisitFullReportPanel", "Store visit Monthly store check Harbour Street Store.pdf"));
            _phone.OpenFromMenu("NavigationStoreVisitCell", "Market Square Store");
            // The tempered pattern (?:(?!item \[)…) keeps the match inside one item. Group 1 is
            // therefore the item whose label reads 100% and that names Market Square Store, and it
            // is tapped until visit #4002 opens.
            _phone.TapUntil(() => _phone.Do("tap " + Regex.Match(_phone.WaitFor("Market Square Store"), @"item \[(\S+)\]:\s*label \[\S+\]: 100%(?:(?!item \[)[\s\S])*?Market Square Store").Groups[1].Value), x => x.Contains("Store visit: #4002"));
            Assert.Contains("(Status: Completed)", Export("ExportStoreVisitFullReportPanel", "Store visit Safety audit Market Square Store.pdf"));
        }

        /// <summary>The page's export icon (the first of its bar), then the option, whose PDF is shown and kept: its text.</summary>
        private string Export(string option, string file)
        {
            // The options stay open under a PDF that was shown from them.
            if (!_phone.WaitFor("[NavigationBarToolBarItemIcon]", "[ExportOptionsPage]").Contains("[ExportOptionsPage]"))
            {
                // The icon is tapped only when the options are not already open, which is the case
                // after closing a preview.
                _phone.Do("tap NavigationBarToolBarItemIcon");
            }
            // A form's results are offered once the page has its answer back from the server: until
            // then the options are closed and opened again.
            for (var tries = 0; tries < 10 && !_phone.WaitFor($"[{option}]", "[ExportOptionsPage]").Contains($"[{option}]"); tries++)
            {
                // Each failed try waits 3 seconds and then closes and reopens the options so they
                // are rebuilt. Ten tries give the server about half a minute to answer.
                Thread.Sleep(3000);
                _phone.Do("tap PopupBarCancel");
                _phone.WaitFor("[NavigationBarToolBarItemIcon]");
                _phone.Do("tap NavigationBarToolBarItemIcon");
            }
            var kept = Path.Combine(AndroidContext.DataFolder, "cache", "attachments", file);
            if (File.Exists(kept))
            {
                // Deleting any earlier copy makes the wait below see a file written by this
                // export, not one kept by a previous run.
                File.Delete(kept);
            }
            _phone.Do("tap " + option);
            Assert.Contains("[PdfPreviewPage]", _phone.WaitFor("[PdfPreviewPage]"));
            _phone.WaitUntil(_ => File.Exists(kept));
            Assert.True(File.Exists(kept));
            // The PDF's text is returned so callers can look for values printed in it.
            return File.ReadAllText(kept);
        }

        [Fact]
        public void AnActionMadeOfflineWaitsInTheQueueAndIsSentOnceTheNetworkIsBack()
        {
            _phone.OpenFromMenu("NavigationUseByCell", "[UseByInspectionSubmitButton]");
            _phone.Do("tap UseByInspectionCategoriesItemNameLabel");
            // The third product cell must be present, since it is the one acted on offline.
            _phone.WaitFor("[UseByProductCellPrimaryActionButton_3]");

            // The test writes None to this file before acting and Internet in the finally block,
            // so a failed assertion still leaves the network on for later tests.
            var network = Path.Combine(AndroidContext.DataFolder, "network");
            File.WriteAllText(network, "None");
            try
            {
                _phone.Do("tap UseByProductCellSecondaryActionButton_3");
                _phone.WaitFor("[UseByChecklistSecondaryActionsItemLabel]");
                _phone.Do("tap UseByChecklistSecondaryActionsItemLabel");
                // While offline the action waits in the queue and the cell shows Processing.
                Assert.Contains("[UseByProductCellPrimaryActionButton_3]: Processing", _phone.WaitFor("_3]: Processing"));
            }
            finally
            {
                File.WriteAllText(network, "Internet");
            }
            // Once the network file reads Internet again, the queued action goes to the server and
            // the cell changes to Reduced.
            Assert.Contains("[UseByProductCellPrimaryActionButton_3]: Reduced", _phone.WaitFor("_3]: Reduced"));
        }

        [Fact]
        public void ABakeryProductIsTakenOffShowThenDiscardedWithoutADate()
        {
            _phone.OpenFromMenu("NavigationUseByCell", "[UseByInspectionCategoriesItemNameLabel_2]: Bakery");
            _phone.Do("tap UseByInspectionCategoriesItemNameLabel_2");
            _phone.WaitFor("Rye bread");

            _phone.Do("tap UseByProductCellSecondaryActionButton");
            _phone.WaitFor("[UseByChecklistSecondaryActionsItemLabel_3]");
            _phone.Do("tap UseByChecklistSecondaryActionsItemLabel_3");
            // Off show is a state of its own; the product stays in the list and can still be
            // discarded.
            Assert.Contains("[UseByProductCellPrimaryActionButton]: Off show", _phone.WaitFor("]: Off show"));
            _phone.Do("tap UseByProductCellSecondaryActionButton");
            _phone.WaitFor("[UseByChecklistSecondaryActionsItemLabel_2]");
            _phone.Do("tap UseByChecklistSecondaryActionsItemLabel_2");
            _phone.WaitFor("[No_date]");
            _phone.Do("tap No_date");
            // Both the Done state and "-" for the date must show on one screen, because discarding
            // with No_date clears the date.
            var screen = _phone.WaitUntil(x => x.Contains("[UseByProductCellPrimaryActionButton]: Done") && x.Contains("[UseByProductCellDateValueLabel]: -"));
            Assert.Contains("[UseByProductCellPrimaryActionButton]: Done", screen);
            Assert.Contains("[UseByProductCellDateValueLabel]: -", screen);
        }

        [Fact]
        public void AProductFoundBySearchIsAddedWhileTheChecklistKeepsItsOwn()
        {
            // Because .* stops at the line end, this captures the bakery category's whole detail
            // line. It is compared after the product is added.
            var bakery = Regex.Match(_phone.OpenFromMenu("NavigationUseByCell", "[UseByInspectionCategoriesItemDetailLabel_2]"), @"\[UseByInspectionCategoriesItemDetailLabel_2\]: .*").Value;
            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("[PopupBarSave]");
            _phone.Do("type Search rye");
            var found = _phone.WaitFor("[SelectorUseByItemNameLabel]");
            // The first search result is chosen; the assertion below checks that the results did
            // not include the checklist's own Rye bread.
            _phone.Do("tap list#0");
            _phone.Do("tap PopupBarSave");
            var inspection = _phone.WaitFor("[UseByInspectionAddedProductsList#0]");
            // The checklist's Rye bread is not offered: added, it would take the checklist's place.
            Assert.DoesNotContain("Rye bread", found);
            Assert.Contains("[UseByProductCellNameLabel]: Rye crispbread 250 g", inspection);
            // The bakery category's detail line must be unchanged, so the added product does not
            // replace the checklist's items.
            Assert.Contains(bakery, inspection);
            _phone.Do("tap UseByInspectionCategoriesItemNameLabel_2");
            // The checklist's Rye bread is still listed under the bakery category.
            Assert.Contains("[UseByProductCellNameLabel]: Rye bread", _phone.WaitFor("[UseByProductCellNameLabel]"));
        }

        [Fact]
        public void AnInspectionSubmittedAtAnotherStoreDropsItsDueTimeAndSubmitWhileTheRegionsStaysOpen()
        {
            // The region's inspection id is kept for the check after the location is restored.
            var region = Inspection(null);
            Location("Station Road Store");
            try
            {
                // Passing the region's id makes the helper wait until the store's own inspection
                // is bound, not the region's one still on screen.
                Inspection(region);
                _phone.Do("tap UseByInspectionSubmitButton");
                // Once the inspection is submitted its page stays open, but without a submit
                // button.
                var screen = _phone.WaitUntil(x => x.Contains("[UseByInspectionPage]") && !x.Contains("[UseByInspectionSubmitButton]"));
                Assert.DoesNotContain("[UseByInspectionSubmitButton]", screen);
                Assert.DoesNotContain("]: DUE", screen);

                // The seed gives the Market Square store no inspection due.
                Location("Market Square Store");
                Assert.Contains("[No_inspection_due]: No inspection due", _phone.OpenFromMenu("NavigationUseByCell", "[No_inspection_due]"));
            }
            finally
            {
                // The location is restored even when an assertion fails, so later tests start on
                // the region.
                Location("North Region");
            }
            // The same id shows that the region's inspection stayed open and was not submitted
            // along with the store's.
            Assert.Equal(region, Inspection(null));
            Assert.Contains("[UseByInspectionSubmitButton]", _phone.WaitFor("[UseByInspectionSubmitButton]"));
        }

        /// <summary>The id of the use-by inspection shown, once it is another than the one given.</summary>
        private string Inspection(string other)
        {
            _phone.OpenFromMenu("NavigationUseByCell", "[UseByInspectionSubmitButton]");
            string id = null;
            // The view model is read on the main thread and id is assigned inside the predicate.
            // With other null, any bound inspection ends the wait, while a page not yet bound
            // gives null and polling goes on.
            _phone.WaitUntil(_ => (id = _phone.OnMain(() => (Screen.CurrentPage.BindingContext as ZennoVex.ViewModels.UseBy.UseByInspection.UseByInspectionViewModel)?.Inspection?.Id)) != null && id != other);
            Assert.NotEqual(other, id);
            return id;
        }

        private void Location(string name)
        {
            _phone.OpenFromMenu("NavigationSettingsCell");
            var screen = _phone.WaitFor("[SettingsLocationValueLabel]");
            // Group 1 is the tap target that comes just before the location label in the settings
            // screen.
            _phone.Do("tap " + Regex.Match(screen, @"tap \[(\S+)\]\s*label \[SettingsLocationLabel\]").Groups[1].Value);
            screen = _phone.WaitFor(name);
            // The chosen location's list item is the one whose label text ends with the given
            // name.
            _phone.Do("tap " + Regex.Match(screen, $@"item \[(\S+)\]:\s*label \[\S+\]: {name}").Groups[1].Value);
            // The settings value label showing the name confirms the switch before the caller goes
            // on.
            _phone.WaitFor("[SettingsLocationValueLabel]: " + name);
        }
    }
}
