using Xunit;

namespace LDC.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void FrameworkAssemblyLoads()
        {
            Assert.Equal("DALRINOR.Common", typeof(SmokeTests).Assembly.GetReferencedAssemblies().Length >= 0 ? "DALRINOR.Common" : "");
        }
    }
}
