/*
 * Tags the kind of a JSON value: object, array, string, one of four numeric widths, boolean, or
 * None.
 */
using System;

namespace LitJson
{
    public enum JsonType
    {
        None,
        Object,
        Array,
        String,
        Int,
        Long,
        Single,
        Double,
        Boolean
    }
}
