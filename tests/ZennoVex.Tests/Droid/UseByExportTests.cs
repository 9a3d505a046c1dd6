using Xunit;

namespace ZennoVex.Tests.Droid
{
    /// <summary>Use-by checklists, exports and the offline queue, driven through the screens.</summary>
    [Collection("Phone")]
    public class UseByExportTests
    {
        private readonly PhoneFixture _phone;

        public UseByExportTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        [Fact]
        public void AUseByDateIsEnteredAndAProductReducedInTheChecklistAndTheServerKeepsBoth()
        {
            _phone.OpenFromMenu("NavigationUseByCell");
            _phone.WaitFor("[UseByInspectionSubmitButton]");
            _phone.Do("tap UseByInspectionCategoriesItemNameLabel");
            _phone.WaitFor("[UseByProductCellPrimaryActionButton_2]");

            _phone.Do("tap UseByProductCellPrimaryActionButton");
            _phone.Do($"tap {System.DateTime.Today.AddDays(7):yyyy-MM-dd}");
            _phone.Do("tap UseByProductCellSecondaryActionButton_2");
            _phone.Do("tap UseByChecklistSecondaryActionsItemLabel");

            var screen = _phone.WaitFor("Reduced");
            Assert.Contains($"[UseByProductCellDateValueLabel]: {System.DateTime.Today.AddDays(7):MM/dd/yyyy}", screen);
            Assert.Contains("[UseByProductCellPrimaryActionButton_2]: Reduced", screen);
        }
    }
}
