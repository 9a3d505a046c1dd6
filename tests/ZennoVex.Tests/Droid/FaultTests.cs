using System;
using System.Linq;
using Splat;
using Xamarin.Forms;
using Xunit;
using ZennoVex.Device;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.Preview.ImagePreview;

namespace ZennoVex.Tests.Droid
{
    /// <summary>
    /// The faults that stopped many modules at once (issue 18), each seen through the screens.
    /// </summary>
    [Collection("Phone")]
    public class FaultTests
    {
        private readonly PhoneFixture _phone;

        public FaultTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        [Fact]
        public void ASideMenuEntryOpensItsModule()
        {
            _phone.Home();
            OpenMenu();
            _phone.Do("tap NavigationCalendarCell");
            Assert.Contains("[CalendarPage]", _phone.WaitFor("[CalendarPage]"));

            OpenMenu();
            _phone.Do("tap NavigationTicketCell");
            Assert.Contains("[TicketsListPage]", _phone.WaitFor("[TicketsListPage]"));
        }

        [Fact]
        public void ACompletedStoreVisitsSummaryShowsItsCompletionDate()
        {
            // The summary's panels bind their text and separator through converters that can't
            // convert back.
            _phone.Home();
            OpenMenu();
            _phone.Do("tap NavigationStoreVisitCell");
            _phone.WaitFor("Safety audit");
            Tap(x => x is Label label && label.Text == "Safety audit");
            var screen = _phone.WaitFor("11/28/2026");
            Assert.Contains("[StoreVisitSummaryPage]", screen);
            Assert.Contains("label [IconTitleTextPanelTextLabel]: 11/28/2026", screen);
        }

        [Fact]
        public void AnImagePreviewOpensOnItsPage()
        {
            _phone.Home();
            _phone.OnMain(() => Locator.Current.GetService<INavigationService>().OpenAsync<ImagePreviewViewModel>("https://127.0.0.1/preview-test.png"));
            Assert.Contains("[ImagePreviewPage]", _phone.WaitFor("[ImagePreviewPage]"));
        }

        private void OpenMenu()
        {
            Tap(x => x.AutomationId == "NavigationMenu");
            _phone.WaitFor("[SidebarMenuPage]");
        }

        /// <summary>Taps the nearest tappable view around the first element that matches.</summary>
        private void Tap(Func<Element, bool> match)
        {
            _phone.OnMain(() =>
            {
                Element element = Screen.CurrentPage.Descendants().First(match);
                while (!(element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                {
                    element = element.Parent;
                }
                foreach (var tap in ((View)element).GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                {
                    tap.SendTapped((View)element);
                }
                return 0;
            });
        }
    }
}
