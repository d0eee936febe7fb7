// Stand-in for the 2D Toolkit plugin's tk2dSprite.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Vector3 scale = new Vector3(1, 1, 1);
}
