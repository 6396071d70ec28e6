// Stand-in for the state system's transport module (UTM), which can't be had here: a console
// program serving http://localhost:PORT/ from a folder the way the UTM serves the program.
// Usage: mono UTM.exe PORT FOLDER
//   GET    opt/out               lists the files under FOLDER/out/<Type>/ as
//                                <A><url replyId=".." timestamp="..">http://localhost:PORT/opt/out/<Type>/<id></url>...</A>
//   GET    opt/out/<Type>/<id>   returns the file FOLDER/out/<Type>/<id>
//   DELETE opt/out/<Type>/<id>   removes it
//   POST   opt/in/<Query>        keeps the posted form field xml_file as FOLDER/in/<Query>/<guid>.xml
//                                and answers <A><url>GUID</url><ver>2</ver></A>
// A reply document is dropped in as a file, e.g. FOLDER/out/ReplyPartner/1.xml or
// FOLDER/out/ReplyAP/2.xml; its replyId is the file name without extension.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace CalvaRa.Stubs.UTM
{
    /// <summary>
    /// Заменитель УТМ: HTTP-сервер над папкой
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Кодировка, переводящая байты в символы один к одному (для разбора multipart)
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        public static int Main(string[] args)
        {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: mono UTM.exe PORT FOLDER");
                return 1;
            }

            string root = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(Path.Combine(root, "out"));
            Directory.CreateDirectory(Path.Combine(root, "in"));

            string prefix = string.Format("http://localhost:{0}/", port);
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("UTM stand-in at {0}, folder {1}", prefix, root);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                int status;
                try
                {
                    status = Handle(context, root, prefix);
                }
                catch (Exception ex)
                {
                    status = Respond(context, 500, ex.Message);
                }
                Console.WriteLine("{0} {1} -> {2}", context.Request.HttpMethod, context.Request.Url.AbsolutePath, status);
            }
        }

        /// <summary>
        /// Обрабатывает один запрос и возвращает код ответа
        /// </summary>
        private static int Handle(HttpListenerContext context, string root, string prefix)
        {
            string method = context.Request.HttpMethod;
            string[] parts = context.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();

            if (method == "GET" && parts.Length == 2 && parts[0] == "opt" && parts[1] == "out")
            {
                return Respond(context, 200, ListOut(root, prefix));
            }

            if (parts.Length == 4 && parts[0] == "opt" && parts[1] == "out" && IsName(parts[2]) && IsName(parts[3]))
            {
                string file = Path.Combine(Path.Combine(Path.Combine(root, "out"), parts[2]), parts[3]);
                if (!File.Exists(file))
                {
                    return Respond(context, 404, "Not found");
                }
                if (method == "GET")
                {
                    return Respond(context, 200, File.ReadAllBytes(file));
                }
                if (method == "DELETE")
                {
                    File.Delete(file);
                    return Respond(context, 200, string.Empty);
                }
            }

            if (method == "POST" && parts.Length == 3 && parts[0] == "opt" && parts[1] == "in" && IsName(parts[2]))
            {
                byte[] xml = ReadFormField(context.Request, "xml_file");
                if (xml == null)
                {
                    return Respond(context, 400, "<A><error>No xml_file field</error><ver>2</ver></A>");
                }
                string id = Guid.NewGuid().ToString();
                string folder = Path.Combine(Path.Combine(root, "in"), parts[2]);
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(Path.Combine(folder, id + ".xml"), xml);
                return Respond(context, 200, string.Format("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?><A><url>{0}</url><ver>2</ver></A>", id));
            }

            return Respond(context, 404, "Not found");
        }

        /// <summary>
        /// Список входящих документов: файлы папок out/&lt;Тип&gt;/
        /// </summary>
        private static string ListOut(string root, string prefix)
        {
            var answer = new XElement("A");
            foreach (string typeFolder in Directory.GetDirectories(Path.Combine(root, "out")).OrderBy(x => x))
            {
                string type = Path.GetFileName(typeFolder);
                foreach (string file in Directory.GetFiles(typeFolder).OrderBy(x => x))
                {
                    string id = Path.GetFileName(file);
                    answer.Add(new XElement("url",
                        new XAttribute("replyId", Path.GetFileNameWithoutExtension(file)),
                        new XAttribute("timestamp", File.GetLastWriteTime(file).ToString("yyyy-MM-ddTHH:mm:ss.fff")),
                        prefix + "opt/out/" + Uri.EscapeDataString(type) + "/" + Uri.EscapeDataString(id)));
                }
            }
            return "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>" + answer.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Достает из тела multipart/form-data содержимое поля с указанным именем; null, если его нет
        /// </summary>
        private static byte[] ReadFormField(HttpListenerRequest request, string field)
        {
            Match boundary = Regex.Match(request.ContentType ?? string.Empty, "boundary=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
            if (!boundary.Success)
            {
                return null;
            }

            string body;
            using (var stream = new MemoryStream())
            {
                request.InputStream.CopyTo(stream);
                body = Latin1.GetString(stream.ToArray());
            }

            var fieldNamePattern = new Regex("(^|[;\\s])name=\"" + Regex.Escape(field) + "\"", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            foreach (string part in body.Split(new[] { "--" + boundary.Groups[1].Value }, StringSplitOptions.None))
            {
                int headEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headEnd < 0 || !fieldNamePattern.IsMatch(part.Substring(0, headEnd)))
                {
                    continue;
                }
                string content = part.Substring(headEnd + 4);
                if (content.EndsWith("\r\n", StringComparison.Ordinal))
                {
                    content = content.Substring(0, content.Length - 2);
                }
                return Latin1.GetBytes(content);
            }
            return null;
        }

        /// <summary>
        /// Имя папки или файла без путей
        /// </summary>
        private static bool IsName(string name)
        {
            return name.Length != 0 && name != "." && name != ".." && name.IndexOfAny(new[] { '/', '\\', '\0' }) < 0;
        }

        private static int Respond(HttpListenerContext context, int status, string text)
        {
            return Respond(context, status, Encoding.UTF8.GetBytes(text));
        }

        private static int Respond(HttpListenerContext context, int status, byte[] body)
        {
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.OutputStream.Close();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
            }
            return status;
        }
    }
}
