using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NationalInstruments.Controls.Example;
using NationalInstruments.Core;
using NationalInstruments.FeatureToggles;
using NationalInstruments.Restricted.FeatureToggles;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class EditorTests
    {
        private const string Prefix = "Controls.LabVIEW.Design.FeatureToggle.";

        public static IEnumerable<object[]> ExposedToggles() =>
            typeof(ControlsDesignFeatureToggles).GetCustomAttributes<ExposeFeatureToggleAttribute>()
                .Select(toggle => new object[] { toggle.Name.Substring(Prefix.Length), toggle.Readiness });

        [Fact]
        public void Composition_ExportsTheControlsFeatureToggles()
        {
            var providers = Program.CreateHost().Container.GetExportedValues<FeatureTogglesProvider>();

            Assert.Single(providers.OfType<ControlsDesignFeatureToggles>());
        }

        [Theory]
        [MemberData(nameof(ExposedToggles))]
        public void FeatureToggle_IsOnExactlyWhenItsCodeIsReleaseReady(string name, CodeReadiness readiness)
        {
            var state = typeof(ControlsDesignFeatureToggles).GetProperty("Is" + name + "Enabled", BindingFlags.Public | BindingFlags.Static);

            Assert.NotNull(state);
            Assert.Equal(readiness == CodeReadiness.Release, (bool)state.GetValue(null));
        }
    }
}
