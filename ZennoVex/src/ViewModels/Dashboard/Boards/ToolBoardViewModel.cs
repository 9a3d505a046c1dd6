/*
 * Dashboard board for organization tools, with two sections: Categories and All Tools. LoadData
 * fetches once per IsLoaded cycle. LoadToolsAndCategories puts the tool list into All Tools, then
 * groups those same tool objects under each category the service returns and fills Categories.
 * Categories without tools are dropped, and when every section ends with a zero count the board
 * shows its no-data state. Whether the load succeeds, fails or is skipped, the loading flags are
 * cleared and the dashboard is notified on the main thread.
 */
using Splat;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Models.Dashboard;
using ZennoVex.Models.Dashboard.Tools;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.Dashboards;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Dashboard.Boards
{
    public class ToolBoardViewModel : BaseBoardViewModel
    {

        /// <summary>
        /// Section Ids used to look up each section when its data is assigned.
        /// </summary>
        public const string ToolBoardSectionCategoryId = "ToolBoardSectionCategoryId";
        public const string ToolBoardSectionToolId = "ToolBoardSectionToolId";

        /// <summary>
        /// Resolved from the Splat locator on every access rather than kept in a field.
        /// </summary>
        protected IDashboardService DashboardService => Splat.Locator.Current.GetService<IDashboardService>();

        public ToolBoardViewModel(DashboardViewModel parent)
            : base(parent)
        {
            BoardName = AppStrings.OrganizationTools;
            ActivatedIcon = "dashboard_btn_orgtools_active.png";
            DeactivatedIcon = "dashboard_btn_orgtools.png";
            ViewList = new ObservableCollection<BoardViewItem>
            {
                new BoardViewItem
                {
                    Title = AppStrings.OrganizationTools
                }
            };
            SectionList = new ObservableCollection<BoardSectionViewModel>
            {
                new BoardSectionViewModel(this)
                {
                    Id = ToolBoardSectionCategoryId,
                    Title = AppStrings.Categories
                },
                new BoardSectionViewModel(this)
                {
                    Id = ToolBoardSectionToolId,
                    Title = AppStrings.AllTools
                }
            };

            IsMenuPopupVisible = false;
            // The single view is selected, and Categories, listed first, becomes the active
            // section.
            SelectView(ViewList?.FirstOrDefault());
            ActivateSection(SectionList?.FirstOrDefault());
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            if (ActivatedSection == null) return;

            try
            {
                // If the board is already loaded, this returns at once. The finally block still
                // clears the loading flags and notifies the dashboard.
                if (IsLoaded) return;

                ActivatedSection.IsLoading = true;

                IsLoaded = false;
                IsNoData = false;

                await LoadToolsAndCategories();

                IsLoaded = true;
            }
            catch (Exception ex)
            {
                // Failures are only written to the console. IsLoaded stays false, so the next
                // LoadData fetches again.
                Console.WriteLine(ex.StackTrace);
            }
            finally
            {
                IsLoading = false;
                ActivatedSection.IsLoading = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    _dashboardViewModel?.DataUpdated(this);
                });
            }
        }

        private async Task LoadToolsAndCategories()
        {
            // Tools are fetched first because the categories are built from this same list.
            var tools = await DashboardService.LoadTools(true);
            if(tools != null)
            {
                var toolSection = SectionList.FirstOrDefault(x => x.Id == ToolBoardSectionToolId);
                if(toolSection != null)
                {
                    toolSection.Data = tools;
                    toolSection.CountValue = tools.Count;
                }
            }

            var toolCList = await DashboardService.LoadToolCategories();
            if (toolCList != null)
            {
                var catList = new List<ToolCategoryVm>();
                foreach (var tc in toolCList)
                {
                    var categoryVm = new ToolCategoryVm
                    {
                        Id = tc.Id,
                        Name = tc.Name
                    };

                    // Tools are matched by CategoryId. If tools is null, toolOfCat is null and the
                    // null-conditional Count comparison is false, so the category is skipped.
                    var toolOfCat = tools?.Where(x => x.CategoryId == categoryVm.Id).ToList();
                    if (toolOfCat?.Count > 0)
                    {
                        categoryVm.ToolList = new ObservableCollection<ToolVm>(toolOfCat);
                        foreach(var tool in categoryVm.ToolList)
                        {
                            // These are the same tool objects held by the All Tools section, so
                            // the CategoryName set here is visible there too.
                            tool.CategoryName = categoryVm.Name;
                        }
                        // Only categories with tools are added. Example: category A with 2 tools
                        // and category B with none give a Categories count of 1.
                        catList.Add(categoryVm);
                    }
                }

                var categorySection = SectionList.FirstOrDefault(x => x.Id == ToolBoardSectionCategoryId);
                if (categorySection != null)
                {
                    categorySection.Data = catList;
                    categorySection.CountValue = catList.Count;
                }
            }

            // The check spans every section, so any single non-empty section keeps the board out
            // of the no-data state.
            if(SectionList.All(x => x.CountValue == 0))
            {
                IsNoData = true;
            }
        }

    }
}
