using System;

namespace Common.Foundation.SELBENORFileUpload
{
    /// <summary>
    /// Klassenform des Kommandozeilenparsers: eine Ableitung trägt [CommandLineParser.ParserUsage]
    /// und [ValueUsage] an ihren Feldern und füllt sich mit ParseAndContinue. Der Parser selbst ist
    /// Dorrinex.ServiceFoundation.IO.CommandLineParser.Parser.
    /// </summary>
    public class CommandLineParser
    {
        [AttributeUsage(AttributeTargets.Class)]
        public class ParserUsageAttribute : global::Dorrinex.ServiceFoundation.IO.CommandLineParser.ParserUsageAttribute
        {
            public ParserUsageAttribute(string description, bool allowUnknownArguments = false) : base(description, allowUnknownArguments) { }
        }

        [AttributeUsage(AttributeTargets.Field)]
        public class ValueUsageAttribute : global::Dorrinex.ServiceFoundation.IO.CommandLineParser.ValueUsageAttribute
        {
            public ValueUsageAttribute(string description) : base(description) { }
        }

        /// <summary>
        /// Füllt die Felder aus args; bei Fehlern stehen diese und die Parameterbeschreibung auf
        /// Console.Error, und das Ergebnis ist false.
        /// </summary>
        public bool ParseAndContinue(string[] args)
        {
            return global::Dorrinex.ServiceFoundation.IO.CommandLineParser.Parser.ParseAndContinue(this, args);
        }
    }
}
