/*
 * Checks that GetComponentVersion returns the version string of the assembly that defines
 * Component.
 */
using Xunit;

namespace rallaLin.Tests
{
    public class VersionTests
    {
        [Fact]
        public void GetComponentVersion_GivesTheAssemblyVersion()
        {
            Assert.Equal(typeof(Component).Assembly.GetName().Version.ToString(), new Component().GetComponentVersion());
        }
    }
}
