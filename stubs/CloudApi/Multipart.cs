// Stand-in for the vendor's cloud API: reads the multipart/form-data uploads that the API client
// posts, and writes the multipart answer that it reads back for several uploaded files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace CloudApi
{
    public class Part
    {
        public string Name { get; set; }
        public string FileName { get; set; }
        public byte[] Content { get; set; }
    }

    public static class Multipart
    {
        public static List<Part> Read(string contentType, byte[] body)
        {
            var parts = new List<Part>();
            var boundary = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)\"?").Groups[1].Value;
            if (boundary.Length == 0)
                return parts;

            var delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            int start = IndexOf(body, delimiter, 0);
            while (start >= 0)
            {
                int headersStart = start + delimiter.Length;
                // "--" after the delimiter closes the body.
                if (headersStart + 1 < body.Length && body[headersStart] == '-' && body[headersStart + 1] == '-')
                    break;

                int headersEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headersStart);
                int next = IndexOf(body, delimiter, headersStart);
                if (headersEnd < 0 || next < 0)
                    break;

                var headers = Encoding.UTF8.GetString(body, headersStart, headersEnd - headersStart);
                int contentStart = headersEnd + 4;
                // The CRLF before the delimiter belongs to the delimiter.
                var content = new byte[Math.Max(0, next - 2 - contentStart)];
                Buffer.BlockCopy(body, contentStart, content, 0, content.Length);
                parts.Add(new Part
                {
                    Name = Parameter(headers, "name"),
                    FileName = Parameter(headers, "filename") is string fileName ? Uri.UnescapeDataString(fileName) : null,
                    Content = content
                });
                start = next;
            }

            return parts;
        }

        public static byte[] Write(IEnumerable<Part> parts, out string contentType)
        {
            var boundary = "stub-" + Guid.NewGuid().ToString("N");
            contentType = "multipart/form-data; boundary=" + boundary;
            using (var stream = new MemoryStream())
            {
                foreach (var part in parts)
                {
                    // The name stays unquoted: the client reads ContentDisposition.Name, quotes
                    // included, as the file's Id.
                    var head = $"--{boundary}\r\nContent-Type: application/octet-stream\r\n" +
                               $"Content-Disposition: form-data; name={part.Name}; filename=\"{part.FileName}\"\r\n\r\n";
                    stream.Write(Encoding.UTF8.GetBytes(head), 0, Encoding.UTF8.GetByteCount(head));
                    stream.Write(part.Content, 0, part.Content.Length);
                    stream.Write(new byte[] { 13, 10 }, 0, 2);
                }

                var end = Encoding.ASCII.GetBytes($"--{boundary}--\r\n");
                stream.Write(end, 0, end.Length);
                return stream.ToArray();
            }
        }

        private static string Parameter(string headers, string name)
        {
            var match = Regex.Match(headers, $@"[;\s]{name}=(""([^""]*)""|[^;\r\n]*)", RegexOptions.IgnoreCase);
            if (!match.Success)
                return null;
            return match.Groups[2].Success ? match.Groups[2].Value : match.Groups[1].Value.Trim();
        }

        private static int IndexOf(byte[] haystack, byte[] needle, int from)
        {
            for (int i = from; i <= haystack.Length - needle.Length; i++)
            {
                int j = 0;
                while (j < needle.Length && haystack[i + j] == needle[j])
                    j++;
                if (j == needle.Length)
                    return i;
            }

            return -1;
        }
    }
}
