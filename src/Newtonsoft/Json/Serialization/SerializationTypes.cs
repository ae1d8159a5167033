/*
 * Serializer extension points: map a type to its contract, get or set a member's value on a target
 * object, and build objects from argument arrays.
 */
using System;

namespace Newtonsoft.Json.Serialization
{
    public interface IContractResolver
    {
        JsonContract ResolveContract( Type type );
    }

    internal interface IMetadataTypeAttribute
    {
        Type MetadataClassType { get; }
    }

    public interface IValueProvider
    {
        void SetValue( object target, object value );
        object GetValue( object target );
    }

    public delegate object ObjectConstructor<T>( params object[] args );
}
