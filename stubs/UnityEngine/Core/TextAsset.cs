// Stand-in for the Unity engine: TextAsset (a text or data file under Resources/).
namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal TextAsset(string text) { this.text = text; }

        public string text { get; }
    }
}
