// Stand-in for XLua's hotfix attribute (namespace XLua): it marks a class for Lua hot-fixing, which this build does not do.
using System;

namespace XLua
{
    public enum HotfixFlag { Stateless }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class HotfixAttribute : Attribute
    {
        public HotfixAttribute(HotfixFlag e) { }
    }
}
