// Stand-in for Odin Serializer (Sirenix.Serialization): the attribute that marks members for Odin's serialiser.
using System;

namespace Sirenix.Serialization
{
    public class OdinSerializeAttribute : Attribute { }
}
