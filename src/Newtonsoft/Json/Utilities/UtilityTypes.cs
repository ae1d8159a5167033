/*
 * Delegate shapes, plus internal wrapper interfaces that each expose the collection, dictionary or
 * list they wrap as a plain object.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
    internal delegate T Creator<T>();

    public delegate object D1();

    internal interface IWrappedCollection : IList
    {
        object UnderlyingCollection { get; }
    }

    internal interface IWrappedDictionary : IDictionary
    {
        object UnderlyingDictionary { get; }
    }

    internal interface IWrappedList : IList
    {
        object UnderlyingList { get; }
    }

    internal delegate TResult MethodCall<T, TResult>( T target, params object[] args );
}
