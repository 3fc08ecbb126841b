using System.IO;
using Dorrinex.App.Setup.NotificationSMTPClient;
using Xunit;

namespace Dorrinex.Tests
{
    public class FenleBexTests
    {
        private static string ErrFile => Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Protokoll", "email.err");

        [Fact]
        public void WrongArgumentCountEndsWithUsageInEmailErr()
        {
            Assert.Equal(-1, Program.Main(new[] { "nur-ein-argument" }));
            Assert.Contains("Verwendung: FenleBex.exe", File.ReadAllText(ErrFile));
        }
    }
}
