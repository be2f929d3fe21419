// Stand-in for the game's sprite atlas tables (SpriteRenderer): placeholder atlas entries, no real texture data.
using System;

public static class facesSpriteInfo
{
    public static SpriteRenderer.SpriteInfo[] spriteInfo = Entries(8, 64, 64);
    internal static SpriteRenderer.SpriteInfo[] Entries(int count, int w, int h)
    {
        var a = new SpriteRenderer.SpriteInfo[count];
        for (int i = 0; i < count; i++) a[i] = new SpriteRenderer.SpriteInfo { x = i * w, y = 0, width = w, height = h };
        return a;
    }
}

public static class actionbreakSpriteInfo
{
    public static SpriteRenderer.SpriteInfo[] spriteInfo = facesSpriteInfo.Entries(8, 32, 32);
}

public static class overlaySpriteInfo
{
    public static SpriteRenderer.SpriteInfo[] spriteInfo = facesSpriteInfo.Entries(8, 32, 32);
}

public static class titleTextureInfo
{
    public static SpriteRenderer.SpriteInfo[] textureInfo = facesSpriteInfo.Entries(4, 256, 256);
}

public static class tutoTextureInfo
{
    public static SpriteRenderer.SpriteInfo[] textureInfo = facesSpriteInfo.Entries(4, 256, 256);
}
