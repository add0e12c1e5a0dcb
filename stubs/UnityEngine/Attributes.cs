// Part of the stand-in of the Unity engine (a host that is not rebuilt).
using System;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public sealed class HeaderAttribute(string header) : Attribute
    {
        public readonly string header = header;
    }

    public sealed class SpaceAttribute(float height) : Attribute
    {
        public readonly float height = height;
    }

    public sealed class TooltipAttribute(string tooltip) : Attribute
    {
        public readonly string tooltip = tooltip;
    }

    public sealed class RangeAttribute(float min, float max) : Attribute
    {
        public readonly float min = min;
        public readonly float max = max;
    }

    // An inspector menu item; the host calls the method with SendMessage.
    public sealed class ContextMenu(string itemName) : Attribute
    {
        public readonly string menuItem = itemName;
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }
}
