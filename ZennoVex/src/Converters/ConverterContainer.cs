using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Converters
{
    /// <summary>
    /// Merges the shared dictionary (ZennoVex/Resources/Xaml/Styles/General.xaml: the converters,
    /// colours and styles that the pages name in {StaticResource ...}) into the application
    /// resources. Runs after StyleLoader.Init, whose colours and fonts the dictionary looks up.
    /// </summary>
    public static class ConverterContainer
    {
        private const string GeneralResourceId = "ZennoVex.src.ZennoVex.Resources.Xaml.Styles.General.xaml";

        public static void Init()
        {
            string xaml;
            using (var stream = typeof(ConverterContainer).Assembly.GetManifestResourceStream(GeneralResourceId))
            using (var reader = new StreamReader(stream))
            {
                xaml = reader.ReadToEnd();
            }

            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary().LoadFromXaml(xaml));
        }
    }
}
