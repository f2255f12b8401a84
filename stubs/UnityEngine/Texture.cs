// Stand-in for the engine's textures (audio/media API): a Texture2D keeps its pixels in memory, nothing is drawn.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        protected Texture()
        {
            name = "";
        }

        public virtual int width => 0;
        public virtual int height => 0;
    }

    public class Texture2D : Texture
    {
        readonly int w, h;
        readonly Color[] pixels;

        /// <summary>All pixels start clear.</summary>
        public Texture2D(int width, int height)
        {
            w = Math.Max(0, width);
            h = Math.Max(0, height);
            pixels = new Color[w * h];
        }

        public override int width => w;
        public override int height => h;

        /// <summary>Points outside the texture are ignored.</summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < w && y >= 0 && y < h)
                pixels[y * w + x] = color;
        }

        /// <summary>Clear outside the texture.</summary>
        public Color GetPixel(int x, int y) =>
            x >= 0 && x < w && y >= 0 && y < h ? pixels[y * w + x] : Color.clear;

        public void Apply()
        {
        }
    }
}
