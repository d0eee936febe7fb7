// Stand-in for the GUI plugin's SpriteText (EZ GUI / SpriteManager 2 text).
using System;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public string Text { get; set; }

    public void UpdateCamera()
    {
        Console.WriteLine("text: " + Text);
    }
}
