using NationalInstruments.DataTypes;
using NationalInstruments.Restricted.Controls.Design;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class DesignUtilitiesTests
    {
        [Fact]
        public void TypeArrayDictionary_MatchesKeysByTheirTypesInOrder()
        {
            var dictionary = new TypeArrayToTDictionary<string>
            {
                [new[] { NITypes.Int32, NITypes.Double }] = "int, double",
                [new[] { NITypes.Double, NITypes.Int32 }] = "double, int",
                [new NIType[0]] = "none",
            };

            Assert.Equal(3, dictionary.Count);
            Assert.Equal("int, double", dictionary[new[] { NITypes.Int32, NITypes.Double }]);
            Assert.Equal("double, int", dictionary[new[] { NITypes.Double, NITypes.Int32 }]);
            Assert.Equal("none", dictionary[new NIType[0]]);
            Assert.False(dictionary.ContainsKey(new[] { NITypes.Int32 }));
        }
    }
}
