// Replacement for InkPainter: Brush holds the paint colour (serialized field `color`).
using UnityEngine;

namespace Es.InkPainter
{
    [System.Serializable]
    public class Brush
    {
        [SerializeField] Color color = Color.white;

        public Color Color { get { return color; } }
    }
}
