using System.Reflection;

namespace Dorrinex.Tests
{
    /// <summary>What several test classes share: private members of the forms.</summary>
    internal static class TestHelpers
    {
        /// <summary>A private instance field of o.</summary>
        internal static T Feld<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>Calls a private or protected instance method of o (a handler, an On... method).</summary>
        internal static object Rufe(object o, string methode, params object[] argumente)
        {
            return o.GetType().GetMethod(methode, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, argumente);
        }
    }
}
