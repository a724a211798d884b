using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time and each leaves nothing active behind.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Host
{
    public static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    /// <summary>Whether the GameObject in that field, or the one its component is on, is active.</summary>
    public static bool Shown(object target, string name)
    {
        Object part = Field<Object>(target, name);
        return (part as GameObject ?? ((Component)part).gameObject).activeSelf;
    }
}
