// Stand-in for the game's sprite batcher (SpriteRenderer): draws nothing, records the texts written through Insert2DFont32.
using System;
using System.Collections.Generic;
using UnityEngine;

public struct DrawnText
{
    public string Text;
    public float X, Y;
    public Color32 Color;
}

public class SpriteRenderer : MonoBehaviour
{
    public struct RenderingParameters
    {
        public Blending blending;
        public int renderQueue;
        public bool autoResetList;
        public int quadCount;
    }
    public enum Blending { Alpha, AlphaAdditive }
    public enum CameraType { CameraType2D, CameraType3D }
    public struct SpriteInfo { public int x, y, width, height; }

    public static List<DrawnText> Texts = new List<DrawnText>();
    public static void ClearTexts() { Texts.Clear(); }
    static SpriteRenderer() { Host.BeforeFrame += ClearTexts; }

    CameraType cameraType;
    int layer, quadCount, parametersIndex;
    RenderingParameters[] parameters;
    readonly List<SpriteInfo[]> infos = new List<SpriteInfo[]>();
    readonly List<Texture2D[]> textures = new List<Texture2D[]>();

    public void Initialize(CameraType type, int layer, int quadCount, RenderingParameters[] parameters, int parameterCount)
    {
        cameraType = type; this.layer = layer; this.quadCount = quadCount; this.parameters = parameters;
    }
    public void AddInfo(SpriteInfo[] info, Texture2D[] textures) { infos.Add(info); this.textures.Add(textures); }
    public void SetRenderingParametersIndex(int index) { parametersIndex = index; }

    public void Insert2DSprite32(Vector3 pos, int sprite) { }
    public void Insert2DSprite32(Vector3 pos, Vector3 scale, int sprite) { }
    public void Insert2DSprite32(Vector3 pos, Color32 color, int sprite) { }
    public void Insert2DSprite32(Vector3 pos, Vector3 scale, Color32 color, int sprite) { }
    public void Insert2DSprite32Custom(Vector3 pos, float width, float height, int sprite) { }
    public void Insert2DFont32(int font, Vector3 pos, Vector3 scale, Color32 color, string text, FontStyle style, bool centered) { Record(text, pos, color); }
    public void Insert2DFont32(int font, Vector3 pos, Vector3 scale, Color32 color, Color32 color2, string text, FontStyle style, bool centered) { Record(text, pos, color); }
    public void Insert2DFace32(Vector3 pos, Vector3 scale, Color32 color, int sheet, int face) { }
    public void Insert2DBox(Vector3 pos, float width, float height, Color color) { }
    public void Insert2DBox32(Vector3 pos, float width, float height, Color32[] colors) { }
    public void Insert2DSprite(Vector3 pos, Vector3 scale, Color color, int sprite) { }
    public void Insert2DTexture(Vector3 pos, Vector3 scale, Color32 color, int texture, int size, bool mirror) { }
    public void Insert3DSprite32(Vector3 pos, int sprite) { }
    public void Insert3DSprite32(Vector3 pos, Vector3 scale, Color32 color, int sprite) { }
    public void Insert3DSpriteShadow(Vector3 pos, float radius, int sprite, float alpha, float height) { }
    public void InsertSCR(Vector3 pos, float scaleX, float scaleY, int texture) { }
    public void InsertSCRRgb(Vector3 pos, float scaleX, float scaleY, int texture, Color color) { }

    static void Record(string text, Vector3 pos, Color32 color)
    {
        if (text != null) Texts.Add(new DrawnText { Text = text, X = pos.x, Y = pos.y, Color = color });
    }
}
