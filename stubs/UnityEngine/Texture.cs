// Stand-in for the Unity engine: textures and materials, blank (Texture2D keeps its pixels as a plain array of Color; nothing is drawn).
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width
        {
            get { return m_Width; }
        }

        public virtual int height
        {
            get { return m_Height; }
        }
    }

    public class Texture2D : Texture
    {
        // 为 null 时全是透明黑, 第一次写入时才分配
        private Color[] m_Pixels;

        // 空白资源用 (Resources / AssetBundle)
        internal Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            m_Width = Math.Max(width, 0);
            m_Height = Math.Max(height, 0);
        }

        internal void Resize(int width, int height)
        {
            m_Width = Math.Max(width, 0);
            m_Height = Math.Max(height, 0);
            m_Pixels = null;
        }

        private Color[] Pixels()
        {
            if (m_Pixels == null)
                m_Pixels = new Color[m_Width * m_Height];
            return m_Pixels;
        }

        // 超出范围的点取边上的点, 如 Unity 的 Clamp 模式
        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0 || m_Pixels == null)
                return new Color(0f, 0f, 0f, 0f);
            x = Math.Min(Math.Max(x, 0), m_Width - 1);
            y = Math.Min(Math.Max(y, 0), m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }

        // 整张图, 一行一行自下而上
        public Color[] GetPixels()
        {
            return (Color[])Pixels().Clone();
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[Math.Max(blockWidth, 0) * Math.Max(blockHeight, 0)];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                    block[j * blockWidth + i] = GetPixel(x + i, y + j);
            }
            return block;
        }

        // 数组不够大时只写入前面的部分
        public void SetPixels(Color[] colors)
        {
            Color[] pixels = Pixels();
            Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
        }

        /// <summary>
        /// Does nothing here, whereas Unity uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        // 从屏幕读: 屏幕上什么也没画, 读到的是透明黑
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Color[] pixels = Pixels();
            int w = (int)source.width;
            int h = (int)source.height;
            for (int y = Math.Max(destY, 0); y < Math.Min(destY + h, m_Height); y++)
            {
                for (int x = Math.Max(destX, 0); x < Math.Min(destX + w, m_Width); x++)
                    pixels[y * m_Width + x] = new Color(0f, 0f, 0f, 0f);
            }
        }
    }

    // 空白材质
    public class Material : Object
    {
    }
}
