// Stand-in for the FunkyCode 2D lighting asset, which no registry serves: a light is only its colour.
using UnityEngine;

namespace FunkyCode
{
    public class Light2D : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }
}
