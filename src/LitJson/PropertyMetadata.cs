/*
 * Records a reflected member, a flag saying whether it is a field, and the member's type.
 */
using System;
using System.Reflection;

namespace LitJson
{
    internal struct PropertyMetadata
    {
        public MemberInfo Info;

        public bool IsField;

        public Type Type;
    }
}
