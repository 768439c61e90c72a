/*
 * An untyped converter that turns one input object into a result object.
 */
namespace LitJson
{
    internal delegate object ImporterFunc(object input);
}
