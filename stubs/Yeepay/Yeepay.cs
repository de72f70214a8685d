// Stand-in for the yeepay card-payment SDK (billing): its query-string and HMAC helpers do their plain work, but its HTTP requester reaches no payment server, so every payment request fails and nothing is ever paid.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace com.yeepay.common
{
    public static class FormatQueryString
    {
        // "name=value" 各项以 separator 分开
        public static string GetQueryString(string name, string query, char separator)
        {
            foreach (string item in query.Split(separator))
            {
                int eq = item.IndexOf('=');
                if (eq > 0 && item.Substring(0, eq).Trim() == name)
                    return item.Substring(eq + 1).Trim();
            }
            return string.Empty;
        }
    }

    public static class Digest
    {
        // HMAC-MD5, 小写十六进制
        public static string HmacSign(string source, string key)
        {
            using (HMACMD5 hmac = new HMACMD5(Encoding.UTF8.GetBytes(key)))
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hmac.ComputeHash(Encoding.UTF8.GetBytes(source)))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}

namespace com.yeepay.nobankcardbean
{
    public class SZXResult
    {
        public string R1_Code;
        public string R6_Order;
        public string Rq_ReturnMsg;

        public SZXResult(string r0_Cmd, string r1_Code, string r6_Order, string rq_ReturnMsg, string hmac, string reqUri, string reqResult)
        {
            R1_Code = r1_Code;
            R6_Order = r6_Order;
            Rq_ReturnMsg = rq_ReturnMsg;
        }
    }
}

public static class HttpRequester
{
    public delegate void OnResponse(string reqUri, string reqResult, Exception e);

    // 没有支付服务器: 以失败回调
    public static void SendRequest(string url, string body, string method, Dictionary<string, string> headers, OnResponse onResponse)
    {
        onResponse(null, null, new InvalidOperationException("no payment server: " + url));
    }
}
