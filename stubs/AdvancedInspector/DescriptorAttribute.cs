// Stand-in for the AdvancedInspector editor extension: the label shown for a member.
using System;

namespace AdvancedInspector
{
    public class DescriptorAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
