// A plain stand-in for Unity's UI package (UnityEngine.UI): an image that is shown or hidden.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {}
}
