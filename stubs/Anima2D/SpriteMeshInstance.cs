// Stand-in for Anima2D's SpriteMeshInstance (the plug-in's skinned sprite renderer): keeps the
// sorting layer the scripts set; nothing is drawn.
using UnityEngine;

namespace Anima2D
{
    public class SpriteMeshInstance : Behaviour
    {
        public string sortingLayerName = "Default";
    }
}
