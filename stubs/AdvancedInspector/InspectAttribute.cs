// Stand-in for the AdvancedInspector editor extension: a member shown in the inspector.
using System;

namespace AdvancedInspector
{
    public class InspectAttribute : Attribute
    {
    }
}
