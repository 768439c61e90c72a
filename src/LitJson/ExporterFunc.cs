/*
 * An untyped callback that writes any object through a LitJson JsonWriter.
 */
namespace LitJson
{
    internal delegate void ExporterFunc(object obj, JsonWriter writer);
}
