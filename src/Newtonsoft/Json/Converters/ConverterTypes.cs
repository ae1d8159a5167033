/*
 * Internal XML node contracts for declarations and elements, plus the modes for handling a date's
 * time zone when serializing.
 */
namespace Newtonsoft.Json.Converters
{
    internal interface IXmlDeclaration : IXmlNode
    {
        string Version { get; }
        string Encoding { get; set; }
        string Standalone { get; set; }
    }

    internal interface IXmlElement : IXmlNode
    {
        void SetAttributeNode( IXmlNode attribute );
        string GetPrefixOfNamespace( string namespaceURI );
    }

    public enum JsonDateTimeSerializationMode
    {
        Local,
        Utc,
        Unspecified,
        RoundtripKind
    }
}
