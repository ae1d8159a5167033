/*
 * The XML node contract that the declaration and element contracts extend.
 */
namespace Newtonsoft.Json.Converters
{
    internal interface IXmlNode
    {
    }
}
