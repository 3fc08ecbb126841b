/*
 * Builds objects of T from delimited text rows by calling T's only public constructor with
 * converted column values. One overload maps constructor parameters to columns by name through a
 * dictionary. The other maps them by position. Rows are converted lazily as the result is
 * enumerated, and template only fixes T (for example, an anonymous type). Its value is never read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Dorrinex.ServiceFoundation.IO
{
	public static class SimpleParser
	{
		public static IEnumerable<T> ConvertToEnumerable<T>(T template, IEnumerable<string> source, Dictionary<string, int> fieldAssigments, string[] delimiter)
		{
			// Single throws unless T has exactly one public constructor. A parameter name missing
			// from fieldAssigments throws when the map is built.
			Tuple<Type, int>[] parameterTypes = (from p in (typeof(T).GetConstructors().Single().GetParameters())
												 select
													new Tuple<Type, int>(p.ParameterType, fieldAssigments[p.Name])
													).ToArray();

			foreach (var currentRow in source)
			{
				string[] data = currentRow.Split(delimiter, StringSplitOptions.None);
				// A column past the row's end becomes null for reference types and the default
				// value otherwise. Guid is parsed with Guid.Parse, and other types go through
				// Convert.ChangeType using the current culture. With columns {Name:0, Count:1},
				// row "a" gives Name "a" and Count 0.
				yield return (T)Activator.CreateInstance(typeof(T), (from p in parameterTypes
																	 select
																		(p.Item2 >= data.Count() ?
																		(p.Item1.IsClass ? (object)null : Activator.CreateInstance(p.Item1)) :
																		(p.Item1 == typeof(Guid) ? 
																			(object)Guid.Parse(data[p.Item2]) :
																			Convert.ChangeType(data[p.Item2], p.Item1)))
																 ).ToArray());
			}
		}

		public static IEnumerable<T> ConvertToEnumerable<T>(T template, IEnumerable<string> source, char delimiter)
		{
			int parameterIndex = 0;
			
			// parameterIndex++ runs once per parameter because ToArray materializes the query, so
			// indices follow constructor order. For the row "x,5" and a constructor (string s, int
			// n), s is "x" and n is 5.
			Tuple<Type, int>[] parameterTypes = (from p in (typeof(T).GetConstructors().Single().GetParameters())
												 select
													new Tuple<Type, int>(p.ParameterType, parameterIndex++)
													).ToArray();

			foreach (var currentRow in source)
			{
				string[] data = currentRow.Split(delimiter);
				yield return (T)Activator.CreateInstance(typeof(T), (from p in parameterTypes
																	 select
																		(p.Item2 >= data.Count() ?
																		(p.Item1.IsClass ? (object)null : Activator.CreateInstance(p.Item1)) :
																		(p.Item1 == typeof(Guid) ?
																			(object)Guid.Parse(data[p.Item2]) :
																			Convert.ChangeType(data[p.Item2], p.Item1)))
																 ).ToArray());
			}
		}
	}
}
