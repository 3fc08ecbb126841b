/*
 * Event arguments that the dialog's panels exchange through DeclareEvent, either as a bare event
 * kind or, via the generic subclass, with one typed payload.
 */
using System;


namespace Common.App.Kanzlei.eEinspruch
{
    public class eEinspruchEventArgs
    {
        public enum EventType
        {
            _FRISTKONTROLLNUMBER_CHANCED,
            _SETFIELDFOCUS,
            _REFRESH_BEGRUENDUNGEN,            
            _REFRESH_DOCUMENTVERWEISE,              
            _SETSTOPICONS,             
            _MANDANT_CHANGED,
            _VERBUNDENER_EINTRAG_CHANGED,
            _VERWALTUNGSAKT_CHANGED,
            _ANSPRECHPARTNER_CHANGED
        }

        // ctor
        public eEinspruchEventArgs(EventType theType)
        {
            Type = theType;
        }

        // public properties
        public EventType Type { get; set; }
    }



    /// <summary>
    /// The receiver has to know which T belongs to each EventType, since the kind alone does not
    /// fix the payload type.
    /// </summary>
    public class eEinspruchEventSpecificArgs<T> : eEinspruchEventArgs
    {
        // ctor
        public eEinspruchEventSpecificArgs(EventType theType, T arg) : base(theType)
        {
            Arg = arg;
        }

        // public properties
        public T Arg { get; set; }
    }


}
