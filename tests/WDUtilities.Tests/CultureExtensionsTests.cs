using Xunit;

namespace WDUtilities.Tests
{
    public class CultureExtensionsTests
    {
        [Fact]
        public void NamesTheMachinesNation()
        {
            // .ci/run runs the tests under LANG=en_US.UTF-8 with the kernel32 stand-in preloaded.
            Assert.Equal("United States", CultureExtensions.GetMachineCurrentLocation());
        }
    }
}
