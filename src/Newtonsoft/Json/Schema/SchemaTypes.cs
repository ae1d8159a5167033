/*
 * Options for naming schemas that lack an id, and the delegate shape for validation events.
 */
namespace Newtonsoft.Json.Schema
{
    public enum UndefinedSchemaIdHandling
    {
        None,
        UseTypeName,
        UseAssemblyQualifiedName
    }

    public delegate void ValidationEventHandler( object sender, ValidationEventArgs e );
}
