using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using Xunit;

namespace ZennoVex.Tests.Foundations
{
    public class EnumConversionTests
    {
        /// <summary>
        /// Server statuses arrive as text: a number is the underlying value, then a name in any
        /// case; anything else gives the enum's DefaultValue, not its zero member.
        /// </summary>
        [Fact]
        public void ConvertToEnumReadsNumbersAndNamesAndFallsBackToDeclaredDefault()
        {
            Assert.Equal(RequirementType.QualityRating, "2".ConvertToEnum<RequirementType>());
            Assert.Equal(RequirementType.FileUpload, "fileupload".ConvertToEnum<RequirementType>());
            Assert.Equal(RequirementType.Unknown, "42".ConvertToEnum<RequirementType>());
            Assert.Equal(RequirementType.Unknown, "nonsense".ConvertToEnum<RequirementType>());
        }
    }
}
