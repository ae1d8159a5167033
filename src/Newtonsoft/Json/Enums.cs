/*
 * Option enums for the serializer. The Flags enums combine bits, so each named combination is the
 * union of single-bit members.
 */
using System;

namespace Newtonsoft.Json
{
    public enum ConstructorHandling
    {
        Default,
        AllowNonPublicDefaultConstructor
    }

    [Flags]
    public enum DefaultValueHandling
    {
        Include = 0,
        Ignore = 1,
        Populate = 2,
        /// <summary>
        /// IgnoreAndPopulate is 3, exactly Ignore | Populate.
        /// </summary>
        IgnoreAndPopulate = 3
    }

    public enum Formatting
    {
        None,
        Indented
    }

    public enum MemberSerialization
    {
        OptOut,
        OptIn
    }

    public enum MissingMemberHandling
    {
        Ignore,
        Error
    }

    public enum NullValueHandling
    {
        Include,
        Ignore
    }

    public enum ObjectCreationHandling
    {
        Auto,
        Reuse,
        Replace
    }

    [Flags]
    public enum PreserveReferencesHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        /// <summary>
        /// All is 3, exactly Objects | Arrays.
        /// </summary>
        All = 3
    }

    public enum ReferenceLoopHandling
    {
        Error,
        Ignore,
        Serialize
    }

    public enum Required
    {
        Default,
        AllowNull,
        Always
    }

    [Flags]
    public enum TypeNameHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        Auto = 4,
        /// <summary>
        /// All is 3, Objects | Arrays only. Auto is the separate bit 4, so a value of All does not
        /// include Auto.
        /// </summary>
        All = 3
    }
}
