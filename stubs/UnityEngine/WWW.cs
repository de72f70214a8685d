// Stand-in for the Unity engine: WWW, real file:// reads and real http:// GETs to this machine (on a background task), bundles as blank placeholders.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly string m_Url;
        private volatile bool m_Done;
        private byte[] m_Bytes;
        private string m_Error;
        private AssetBundle m_AssetBundle;

        public WWW(string url)
        {
            m_Url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                ReadFile(Uri.UnescapeDataString(url.Substring("file://".Length)));
                return;
            }
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                Finish(null, "Unsupported URL: " + url);
                return;
            }
            // 只连本机
            if (!uri.IsLoopback)
            {
                // Unity's WWW can reach remote hosts, but in this stub any host that is not
                // loopback finishes at once with this error.
                Finish(null, "Cannot connect to destination host " + uri.Host + " (only this machine is reachable)");
                return;
            }
            Task.Run(() => Get(uri));
        }

        private void ReadFile(string path)
        {
            // file:///C:/a 的情形
            if (path.Length > 2 && path[0] == '/' && path[2] == ':')
                path = path.Substring(1);
            try
            {
                Finish(File.ReadAllBytes(path), null);
            }
            catch (Exception e)
            {
                Finish(null, "Couldn't open file " + path + ": " + e.Message);
            }
        }

        private async Task Get(Uri uri)
        {
            try
            {
                using (HttpResponseMessage response = await s_Http.GetAsync(uri))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    if (response.IsSuccessStatusCode)
                        Finish(body, null);
                    else
                        Finish(null, (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                Finish(null, e.Message);
            }
        }

        private void Finish(byte[] body, string error)
        {
            m_Bytes = body ?? new byte[0];
            m_Error = error;
            m_Done = true;
        }

        public bool isDone
        {
            get { return m_Done; }
        }

        public float progress
        {
            // Unity reports fractional progress during a download, while this stub only ever gives
            // 0 or 1.
            get { return m_Done ? 1f : 0f; }
        }

        // 出错时为错误信息, 否则为 null
        public string error
        {
            get { return m_Done ? m_Error : null; }
        }

        public byte[] bytes
        {
            get { return m_Done ? m_Bytes : new byte[0]; }
        }

        public int size
        {
            get { return bytes.Length; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
        }

        // 以 URL 最后一段命名的占位资源包
        public AssetBundle assetBundle
        {
            get
            {
                // Unity loads the bundle from the downloaded bytes, while this stub never reads
                // them.
                if (m_AssetBundle == null)
                {
                    string last = m_Url;
                    int query = last.IndexOfAny(new char[] { '?', '#' });
                    if (query >= 0)
                        last = last.Substring(0, query);
                    last = Uri.UnescapeDataString(last.Substring(last.LastIndexOf('/') + 1));
                    m_AssetBundle = new AssetBundle(last);
                }
                return m_AssetBundle;
            }
        }

        // 只认 PNG 的尺寸; 像素是空白的
        public void LoadImageIntoTexture(Texture2D tex)
        {
            // Unity decodes PNG or JPG pixels into the texture, while this stub leaves the texture
            // untouched for JPG and other data.
            byte[] data = bytes;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
                tex.Resize(BigEndian(data, 16), BigEndian(data, 20));
        }

        private static int BigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        // 如 Unity: 空格为 '+', 其余非 ASCII 可见字符及保留字符为 %xx (小写十六进制)
        public static string EscapeURL(string s, Encoding e)
        {
            const string forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
            StringBuilder sb = new StringBuilder();
            foreach (byte b in e.GetBytes(s))
            {
                if (b == ' ')
                    sb.Append('+');
                else if (b < 32 || b > 126 || forbidden.IndexOf((char)b) >= 0)
                    sb.Append('%').Append(b.ToString("x2"));
                else
                    sb.Append((char)b);
            }
            return sb.ToString();
        }
    }
}
