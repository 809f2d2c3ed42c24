using UnityEngine;

/// <summary>
/// Blank placeholder art and audio: sprites and textures have a size and no pixels, clips a name
/// and a length and no samples.
/// </summary>
public static class Blank
{
    public static Sprite Sprite(string name)
    {
        return UnityEngine.Sprite.Create(name, 16, 16);
    }

    public static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = Sprite(name + " " + i);
        }
        return sprites;
    }

    public static Texture2D Texture(int width, int height)
    {
        return new Texture2D(width, height);
    }

    public static AudioClip Clip(string name, float length = 0.5f)
    {
        return AudioClip.Create(name, length);
    }

    public static AudioClip[] Clips(string name, int count)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
        {
            clips[i] = Clip(name + " " + i);
        }
        return clips;
    }
}
