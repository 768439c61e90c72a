/*
 * Lists position conditions, such as inside an array or inside an object, that LitJson checks.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
