// Stand-in for the AdvancedInspector editor extension: the inspector group of a member.
using System;

namespace AdvancedInspector
{
    public class GroupAttribute : Attribute
    {
        public string Name;

        public GroupAttribute(string name)
        {
            Name = name;
        }
    }
}
