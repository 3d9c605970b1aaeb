using System.ComponentModel;

namespace ResxLib
{
    /// <summary>
    /// Parent of the fake types built for a component (an object without Location and Size) that no type maps.
    /// </summary>
    public class FakeComponent : Component
    {
    }
}
