/*
 * An SfCalendar styled entirely in its constructor. Colors, fonts and sizes come from application
 * resources and the platform, and the first day of the week comes from the user profile. Several
 * MonthViewSettings values are exposed as plain pass-through properties, which the setup methods
 * also use. A pinch gesture that finishes switches to the year view. Construction needs
 * Application.Current.Resources to hold the font and color keys and needs an IUserProfileService
 * registered with the Splat Locator.
 */
using System.Globalization;
using Syncfusion.SfCalendar.XForms;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Styles;
using Splat;
using Xamarin.Forms;

namespace ZennoVex.Controls.SyncfusionCalendarExtended
{
    public class SyncfusionCalendarExtended : SfCalendar
    {
		/// <summary>
		/// These pass-through properties store nothing themselves and are not bindable; each one
		/// reads or writes its value on MonthViewSettings.
		/// </summary>
		public Color CurrentDateTextColor
		{
			get => MonthViewSettings.TodayTextColor;
			set => MonthViewSettings.TodayTextColor = value;
		}

		public int SelectionRadius
		{
			get => MonthViewSettings.SelectionRadius;
			set => MonthViewSettings.SelectionRadius = value;
		}

		public SelectionShape SelectionShape
		{
			get => MonthViewSettings.SelectionShape;
			set => MonthViewSettings.SelectionShape = value;
		}

		public Color SelectedDayTextColor
		{
			get => MonthViewSettings.SelectedDayTextColor;
			set => MonthViewSettings.SelectedDayTextColor = value;
		}

		public double FontSize
		{
			get => MonthViewSettings.DayFontSize;
			set => MonthViewSettings.DayFontSize = value;
		}

		public Color WeekDayColor
		{
			get => MonthViewSettings.DayHeaderTextColor;
			set => MonthViewSettings.DayHeaderTextColor = value;
		}

		public double WeekDayFontSize
		{
			get => MonthViewSettings.DayHeaderFontSize;
			set => MonthViewSettings.DayHeaderFontSize = value;
		}

		public SyncfusionCalendarExtended()
        {
            // DefaultThreadCurrentUICulture is null unless the app has assigned it.
            Locale = CultureInfo.DefaultThreadCurrentUICulture;

			SetupCurrentDay();
			SetupOtherDays();
			SetupHeaderView();
			SetupPinchGesture();

            // The service and its Profile are dereferenced without checks, so both must exist
            // before a calendar is created.
            var userProfileService = Locator.Current.GetService<IUserProfileService>();
            var userProfile = userProfileService.Profile;

            FirstDayofWeek = userProfile.StartingDayOfWeek;
        }

		private void SetupPinchGesture()
		{
			var pinchGesture = new PinchGestureRecognizer();
			pinchGesture.PinchUpdated += (sender, args) =>
			{
				// Acting only on Completed gives one switch per gesture. The scale is not checked,
				// so pinching in or out has the same effect.
				if (args.Status == GestureStatus.Completed)
				{
					ViewMode = ViewMode.YearView;
				}
			};
			GestureRecognizers.Add(pinchGesture);
		}

		private void SetupCurrentDay()
		{
			BackgroundColor = Color.White;

			SelectionShape = SelectionShape.Circle;

            // The platform is compared by name: 14 on iOS, 18 on every other platform.
            SelectionRadius = Device.RuntimePlatform == "iOS" ? 14 : 18;

			// Resource values are cast directly, so each key must exist and hold a string, Color
			// or double as cast.
			MonthViewSettings.DayCellFontFamily = (string)Application.Current.Resources[FontStyle.FontFamilyMain];
			CurrentDateTextColor = (Color)Application.Current.Resources[ColorStyle.BlueColor];

			MonthViewSettings.TodaySelectionBackgroundColor = (Color)Application.Current.Resources[ColorStyle.BlueColor];
            MonthViewSettings.DateSelectionColor = (Color)Application.Current.Resources[ColorStyle.BlueColor];

            MonthViewSettings.DisabledBackgroundColor = Color.White;
		}

		private void SetupOtherDays()
		{
			SelectedDayTextColor = Color.Black;
            // 18 on iOS, 15 elsewhere.
            FontSize = Device.RuntimePlatform == "iOS" ? 18 : 15;
        }

		private void SetupHeaderView()
		{
			MonthViewSettings.DayHeaderFormat = "EEE";
			MonthViewSettings.DayHeaderFontFamily = (string)Application.Current.Resources[FontStyle.FontFamilyMain];

			MonthViewSettings.DayLabelTextAlignment = DayLabelTextAlignment.Left;
			MonthViewSettings.DateTextAlignment = DateTextAlignment.Center;

			MonthViewSettings.HeaderTextColor = Color.Black;
			MonthViewSettings.HeaderFontAttributes = FontAttributes.Bold;
			MonthViewSettings.HeaderFontSize = (double)Application.Current.Resources[FontStyle.FontLargeSize];

			YearViewSettings.LabelAlignment = LabelAlignment.Center;

			YearViewSettings.YearHeaderTextColor = Color.Black;
			YearViewSettings.MonthHeaderTextColor = Color.Black;

			WeekDayFontSize = 12;
			WeekDayColor = (Color)Application.Current.Resources[ColorStyle.GrayColor];
        }
	}
}
