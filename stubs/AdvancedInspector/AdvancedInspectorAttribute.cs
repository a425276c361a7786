// Stand-in for the AdvancedInspector editor extension: marks a class drawn by it.
using System;

namespace AdvancedInspector
{
    [AttributeUsage(AttributeTargets.Class)]
    public class AdvancedInspectorAttribute : Attribute
    {
    }
}
