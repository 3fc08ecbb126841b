using System;

namespace Dorrinex.ServiceFoundation.IO.CommandLineParser
{
    /// <summary>
    /// Beschreibt die Kommandozeile einer Klasse, deren öffentliche Felder der Parser füllt.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ParserUsageAttribute : Attribute
    {
        public ParserUsageAttribute(string description, bool allowUnknownArguments = false)
        {
            Description = description;
            AllowUnknownArguments = allowUnknownArguments;
        }

        public string Description { get; }

        public bool AllowUnknownArguments { get; }
    }

    /// <summary>
    /// Beschreibt ein Feld, das aus einem Argument /Name:Wert gefüllt wird.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ValueUsageAttribute : Attribute
    {
        public ValueUsageAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }

        public string Name { get; set; }

        public string AlternateName1 { get; set; }

        public bool IgnoreCase { get; set; }

        public bool Optional { get; set; }
    }
}
