/*
 * Loads every skin texture from Resources at construction and picks the saved skin index, or a
 * random one when none is saved.
 */
using System;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public class SkinWindow : BaseWindow
{
    private UnityEngine.Object[] skins;

    private Texture2D skinTexture;

    private int skinIndex;

    public SkinWindow() : base(450, 500, true)
    {
        this.skins = LoadSkins();
        if (UnityEngine.PlayerPrefs.HasKey("skin.index"))
        {
            this.skinIndex = UnityEngine.PlayerPrefs.GetInt("skin.index");
        }
        else
        {
            // Random.Range with integer bounds excludes the maximum, so the pick stays within the
            // loaded skins.
            this.skinIndex = UnityEngine.Random.Range(0, this.skins.Length);
        }
        // A saved index can exceed the current skin count, so it falls back to the first skin.
        if (this.skinIndex >= this.skins.Length)
        {
            this.skinIndex = 0;
        }
        this.skinTexture = (Texture2D)this.skins[this.skinIndex];
        // Point filtering keeps the skin's pixels sharp when scaled.
        this.skinTexture.filterMode = FilterMode.Point;
    }


    public static string EditPlayerWindowId = "GUIWindowEditPlayer";

    public override void DrawWindow( bool _inputActive )
    {
        base.DrawWindow(_inputActive);
    }

    public override void OnClose()
    {
    }

    public static UnityEngine.Object[] LoadSkins()
    {
        return UnityEngine.Resources.LoadAll("Skins", typeof(Texture2D));
    }

    public override void OnOpen()
    {
    }

    public override void RequestFocus()
    {
    }
}
