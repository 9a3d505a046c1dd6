using Xamarin.Forms;

namespace ZennoVex.Converters
{
    /// <summary>
    /// Puts one instance of each shared converter into the application resources, under the key
    /// that the pages name in {StaticResource ...}.
    /// </summary>
    public static class ConverterContainer
    {
        public static void Init()
        {
            var resources = Application.Current.Resources;

            resources[nameof(InverseBooleanConverter)] = new InverseBooleanConverter();
            resources[nameof(IsNotNullOrEmptyConverter)] = new IsNotNullOrEmptyConverter();
            resources[nameof(IsNullOrEmptyConverter)] = new IsNullOrEmptyConverter();
            resources[nameof(CheckNotNullConverter)] = new CheckNotNullConverter();
            resources[nameof(HasStringValueConverter)] = new HasStringValueConverter();
            resources[nameof(UserConverter)] = new UserConverter();
            resources[nameof(DateTimeFormatConverter)] = new DateTimeFormatConverter();
            resources[nameof(StatusConverter)] = new StatusConverter();
            resources[nameof(StatusStringConverter)] = new StatusStringConverter();
            resources[nameof(PriorityTypeToNameConverter)] = new PriorityTypeToNameConverter();
            resources[nameof(PriorityTypeToAutomationIdConverter)] = new PriorityTypeToAutomationIdConverter();
            resources[nameof(EnumToMultilingualStringConverter)] = new EnumToMultilingualStringConverter();
            resources[nameof(ProgressLabelStyleConverter)] = new ProgressLabelStyleConverter();
            resources[nameof(ProgressBarColorConverter)] = new ProgressBarColorConverter();
            resources[nameof(ScoreToColorConverter)] = new ScoreToColorConverter();
            resources[nameof(StringUpperCaseConverter)] = new StringUpperCaseConverter();
            resources[nameof(HtmlConverter)] = new HtmlConverter();
            resources[nameof(HtmlDecoderConverter)] = new HtmlDecoderConverter();
            resources[nameof(PercentFormatConverter)] = new PercentFormatConverter();
            resources[nameof(IntToTimeStringConverter)] = new IntToTimeStringConverter();
            resources[nameof(NullableIntToTimeStringConverter)] = new NullableIntToTimeStringConverter();
            resources[nameof(IsNotFirstListItem)] = new IsNotFirstListItem();
            resources[nameof(IsNotLastListItem)] = new IsNotLastListItem();
            resources[nameof(ListViewHeightConverter)] = new ListViewHeightConverter();
            resources[nameof(IconToDescriptionConverter)] = new IconToDescriptionConverter();
            resources[nameof(ValueEquelParamConverter)] = new ValueEquelParamConverter();
            resources[nameof(ValueNotEquelParamConverter)] = new ValueNotEquelParamConverter();
        }
    }
}
