// ToolTextrue：贴图工具（把一块像素按透明度叠到整张贴图的指定位置，城市夜景灯光 CityDayAndLight 用）
using UnityEngine;

public static class ToolTextrue
{
	/// <summary>
	/// 把 colors（宽 iWidth、高 iHeight，自下而上逐行）叠到 tex 的 (iOffX, iOffY) 处，超出贴图的部分丢掉，然后 Apply。
	/// 按 colors 的透明度混合：透明处保留原图。
	/// </summary>
	public static void Reset(Texture2D tex, Color[] colors, int iWidth, int iHeight, int iOffX, int iOffY)
	{
		// tex must be readable; the single Apply at the end uploads every change.
		Color[] pixels = tex.GetPixels();
		for (int y = 0; y < iHeight; ++y)
		{
			int iDstY = iOffY + y;
			if (iDstY < 0 || iDstY >= tex.height)
			{
				continue;
			}
			for (int x = 0; x < iWidth; ++x)
			{
				int iDstX = iOffX + x;
				if (iDstX < 0 || iDstX >= tex.width)
				{
					continue;
				}
				Color src = colors[y * iWidth + x];
				// Both arrays are row-major from the bottom row and are indexed as y * width + x.
				Color dst = pixels[iDstY * tex.width + iDstX];
				// Colour is a linear blend by source alpha, and alpha keeps the larger value; e.g.
				// src.r 0 at alpha 0.25 over dst.r 1 gives 0.75.
				pixels[iDstY * tex.width + iDstX] = new Color(
					dst.r + (src.r - dst.r) * src.a,
					dst.g + (src.g - dst.g) * src.a,
					dst.b + (src.b - dst.b) * src.a,
					Mathf.Max(dst.a, src.a));
			}
		}
		tex.SetPixels(pixels);
		tex.Apply();
	}
}
