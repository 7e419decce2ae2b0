/*
 * A letter tile; GameController joins the Names in traced order to check a word.
 */
using UnityEngine;

public class Letter
{
    public string Name;
    public Sprite CharImage;

    public Letter(string name)
    {
        Name = name;
    }
}
