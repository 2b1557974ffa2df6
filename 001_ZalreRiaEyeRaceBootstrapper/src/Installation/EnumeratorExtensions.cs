/*
 * Resets the enumerator, then applies the predicate to every item without stopping early and ANDs
 * the results, so an empty sequence gives true.
 */
namespace ZalreRia.EyeRace.Bootstrapper.Installation
{
    using System;
    using System.Collections;

    public static class EnumeratorExtensions
    {
        public static bool All<T>(this IEnumerator enumerator, Predicate<T> predicate)
        {
            bool result = true;
            enumerator.Reset();

            while (enumerator.MoveNext())
            {
                result &= predicate((T)enumerator.Current);
            }

            return result;
        }
    }
}
