/*
 * Checks the two forms of the command line parser: Parser.Parse filling a
 * MessageGatewayCommandLine and returning its errors, and the attribute-based class form, whose
 * ParseAndContinue returns false and writes its messages to Console.Error. The tests cover
 * matching names regardless of case, repeated options, enum and switch values, alternate names, a
 * missing required option, and rejected values and arguments.
 */
using System;
using System.IO;
using Dorrinex.ServiceFoundation.IO.CommandLineParser;
using Dorrinex.WorkerService.Implementation;
using Xunit;

namespace Dorrinex.Tests
{
    public class CommandLineParserTests
    {
        public enum Befehl { ExportData, UploadFile }

        [Common.Foundation.SELBENORFileUpload.CommandLineParser.ParserUsage("Test")]
        public class Args : Common.Foundation.SELBENORFileUpload.CommandLineParser
        {
            /// <summary>
            /// IgnoreCase is set for cmd and UseStdout but not for configFile, which the failure
            /// test relies on.
            /// </summary>
            [ValueUsage("Command", IgnoreCase = true, Optional = true, Name = "cmd")]
            public Befehl Command;

            [ValueUsage("Stdout", IgnoreCase = true, Optional = true, Name = "UseStdout")]
            public bool UseStdout;

            [ValueUsage("Konfiguration", Optional = true, Name = "configFile", AlternateName1 = "c")]
            public string ConfigurationFilename = "";
        }

        [Fact]
        public void MessageGatewayCommandLineIsFilledByNameIgnoringCase()
        {
            var commandLine = new MessageGatewayCommandLine();
            // /services is given twice in different case and both values are collected in order,
            // while the unknown /fremd:1 still leaves the error list empty.
            var errors = Parser.Parse(commandLine, new[] { "/PRIMARY:net.tcp://localhost:1/a", "/secondary:b", "/services:x", "/Services:y", "/fremd:1" });

            Assert.Empty(errors);
            Assert.Equal("net.tcp://localhost:1/a", commandLine.PrimaryEndpoint);
            Assert.Equal("b", commandLine.SecondaryEndpoint);
            Assert.Equal(new[] { "x", "y" }, commandLine.Services);
            // An option that is not given leaves this list empty rather than null, while
            // RoutingConfiguration stays null.
            Assert.Empty(commandLine.DatabaseWalkerServices);
            Assert.Null(commandLine.RoutingConfiguration);
        }

        [Fact]
        public void MissingRequiredOptionIsAnError()
        {
            var errors = Parser.Parse(new MessageGatewayCommandLine(), new[] { "/primary:a" });
            // Only /secondary is reported as missing, so every option other than /primary and
            // /secondary may be left out without an error.
            Assert.Equal(new[] { "Der Parameter /secondary fehlt." }, errors);
        }

        [Fact]
        public void ClassFormFillsEnumSwitchAndAlternateName()
        {
            var args = new Args();
            // uploadfile matches UploadFile because the case is ignored, /usestdout without a
            // value sets the bool to true, and /c is the alternate name of configFile.
            Assert.True(args.ParseAndContinue(new[] { "/cmd:uploadfile", "/usestdout", "/c:x.xml" }));
            Assert.Equal(Befehl.UploadFile, args.Command);
            Assert.True(args.UseStdout);
            Assert.Equal("x.xml", args.ConfigurationFilename);
        }

        [Fact]
        public void BadValuesCaseAndUnknownArgumentsFailWithUsage()
        {
            var error = new StringWriter();
            var old = Console.Error;
            // Messages are caught here and checked below; the finally block restores the real
            // stream for later tests.
            Console.SetError(error);
            try
            {
                Assert.False(new Args().ParseAndContinue(new[] { "/cmd:Loeschen" }));
                // A number is rejected even if it matches an enum value.
                Assert.False(new Args().ParseAndContinue(new[] { "/cmd:5" }));
                // Rejected because configFile does not ignore case.
                Assert.False(new Args().ParseAndContinue(new[] { "/CONFIGFILE:x" }));
                Assert.False(new Args().ParseAndContinue(new[] { "/configFile" }));
                Assert.False(new Args().ParseAndContinue(new[] { "frei" }));
            }
            finally
            {
                Console.SetError(old);
            }
            Assert.Contains("<Loeschen> ist kein zulässiger Wert für /cmd", error.ToString());
            Assert.Contains("Unbekannter Parameter <frei>", error.ToString());
            // The usage line shows the alternate name in parentheses, followed by the text from
            // ValueUsage.
            Assert.Contains("[/configFile:Wert (/c)]  Konfiguration", error.ToString());
        }
    }
}
