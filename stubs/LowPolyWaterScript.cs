// Stand-in for the low-poly water asset: the water component with the material it colours.
using UnityEngine;

namespace LPWAsset
{
    public class LowPolyWaterScript : MonoBehaviour
    {
        public Material material = new Material();
    }
}
