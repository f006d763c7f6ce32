// A plain stand-in for Unity's TextMeshPro package (TMPro): a text and its colour gradient.
using UnityEngine;

namespace TMPro
{
    public record struct VertexGradient(Color topLeft, Color topRight, Color bottomLeft, Color bottomRight);

    public class TextMeshProUGUI : Behaviour
    {
        public string text;
        public VertexGradient colorGradient;
    }
}
