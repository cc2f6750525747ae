// Replacement for Odin Inspector (Sirenix): editor attributes as plain attributes and the serialized base classes as plain engine subclasses.
using System;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : UnityEngine.MonoBehaviour { }
    public abstract class SerializedScriptableObject : UnityEngine.ScriptableObject { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string name, int buttonHeight) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(float order) { }
    }
}

namespace Sirenix.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class OdinSerializeAttribute : Attribute { }
}

namespace Sirenix.Serialization.Utilities { }
namespace Sirenix.Utilities { }
