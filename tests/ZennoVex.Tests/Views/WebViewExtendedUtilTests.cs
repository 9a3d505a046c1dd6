using Xunit;
using ZennoVex.Controls.WebViewExtendedControl;

namespace ZennoVex.Tests.Views
{
    public class WebViewExtendedUtilTests
    {
        /// <summary>
        /// An article with a line break before an embedded script: the script is taken out and the
        /// text around it stays for the web view.
        /// </summary>
        [Fact]
        public void Script_after_a_self_closing_tag_is_removed_and_the_text_kept()
        {
            var html = WebViewExtendedUtil.CheckVulnerability(
                "<p>Opening hours<br/>Mon-Fri 8-18</p><script src=\"https://127.0.0.1/map.js\"></script><p>See you soon</p>");

            Assert.Equal("<p>Opening hours<br/>Mon-Fri 8-18</p><p>See you soon</p>", html);
        }
    }
}
