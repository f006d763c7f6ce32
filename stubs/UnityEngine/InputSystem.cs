// A plain stand-in for the Unity Input System (UnityEngine.InputSystem): the value that the host
// sends with an input message such as OnMove.
namespace UnityEngine.InputSystem
{
    public class InputValue
    {
        private readonly object value;

        public InputValue(object value) => this.value = value;

        public T Get<T>() => (T)value;
    }
}
