/*
 * One color tied to an integer span from Start to End.
 */
namespace ZennoVex.Services.App.Models.Common
{
    public class CustomColoringRange
    {
        public int Start { get; set; }
        public int End { get; set; }
        public string Color { get; set; }
    }
}
