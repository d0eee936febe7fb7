// Stand-in for the GUI plugin's UIManager (EZ GUI).
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public float dragThreshold = 8f;
}
