using System.Data.SqlClient;
using SYVIZA.DB;
using Xunit;

namespace Security.Tests
{
    public class DacTests
    {
        [Fact]
        public void ProviderIsSqlServerWhenDataBaseTypeIsUnset()
        {
            Assert.IsType<SqlConnection>(DAC.CreateConnection("Data Source=127.0.0.1"));
            Assert.IsType<SqlParameter>(DAC.CreateParameter());
        }
    }
}
