/*
 * Serializable description of a word pack: grid position, colours, lock flags and two sprites. The
 * constructor fills in the sprites. It first tries Resources under PackData/Icons or
 * PackData/Titles, and if that returns null it reads the image bytes from a disk path built from a
 * ConstVariables format string.
 */
using UnityEngine;
using System.IO;
using System;

[Serializable]
public struct PackData
{
    public int PackType;
    public int PackRowIndex;
    public int PackColumnIndex;
    public Color PackBackgroundColor;
    public Color PackBoxBGColor;
    public Color PackDisplayNameShadow;
    public string PackBoxIconFileName;
    public string PackDisplayName;
    public Sprite IconSprite;
    public Sprite PackDisplayImage;
    public bool PackDefaultLock;
    public bool PackFirebaseLock;

    public PackData(int packType, int packRowIndex, int packColumnIndex, Color packBackgroundColor, Color packBoxBGColor, string packBoxIconFileName, string packDisplayName, Color packDisplayNameShadow, string  packDisplayImageName, bool packDefaultLock, bool packFirebaseLock)
    {
        PackType = packType;
        PackRowIndex = packRowIndex;
        PackColumnIndex = packColumnIndex;
        PackBackgroundColor = packBackgroundColor;
        PackBoxBGColor = packBoxBGColor;
        PackBoxIconFileName = packBoxIconFileName;
        // Resources.Load returns null when no asset exists under that name, which triggers the
        // disk fallback below.
        IconSprite = Resources.Load<Sprite>(string.Format("PackData/Icons/{0}",PackBoxIconFileName));

        if (IconSprite == null)
        {
            byte[] fileData;
            Texture2D tex2D;
            Sprite mySprite;

            // The 2x2 size is only a placeholder; LoadImage replaces it with the decoded image's
            // dimensions.
            tex2D = new Texture2D(2, 2);
            // File.ReadAllBytes throws if the file is missing, so a pack whose icon is in neither
            // location fails to construct.
            fileData = File.ReadAllBytes(string.Format(ConstVariables.PackDataIconFilePath, PackBoxIconFileName));
            tex2D.LoadImage(fileData); //..this will auto-resize the texture dimensions.
            // The sprite covers the whole texture with a centred pivot (0.5, 0.5).
            mySprite = Sprite.Create(tex2D, new Rect(0.0f, 0.0f, tex2D.width, tex2D.height), new Vector2(0.5f, 0.5f));
            IconSprite = mySprite;
        }

        PackDisplayName = packDisplayName;
        PackDisplayImage = null;
        // Same lookup order as the icon: Resources first, then the title file path.
        PackDisplayImage = Resources.Load<Sprite>(string.Format("PackData/Titles/{0}", packDisplayImageName));

        if (PackDisplayImage == null)
        {

            byte[] fileData;
            Texture2D tex2D;
            Sprite mySprite;

            tex2D = new Texture2D(2, 2);
            fileData = File.ReadAllBytes(string.Format(ConstVariables.PackDataTitleFilePath, packDisplayImageName));
            tex2D.LoadImage(fileData); //..this will auto-resize the texture dimensions.
            mySprite = Sprite.Create(tex2D, new Rect(0.0f, 0.0f, tex2D.width, tex2D.height), new Vector2(0.5f, 0.5f));
            PackDisplayImage = mySprite;
        }

        PackDisplayNameShadow = packDisplayNameShadow;
        PackDefaultLock = packDefaultLock;
        PackFirebaseLock = packFirebaseLock;
    }
}
