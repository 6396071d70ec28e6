// Stand-in for a till (ККТ), which can't be had here: sends one receipt to the cash server in the
// protocol that CalvaRa.Manager.Net.TCPServer describes and prints the server's answer.
// Usage: Till.exe HOST PORT FACTORYNUMBER CHECK.xml  (CHECK.xml: a CalvaRa.Core.Model.Check written by XmlSerializer)
using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using CalvaRa.Helper;

namespace Till
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.WriteLine("Usage: Till.exe HOST PORT FACTORYNUMBER CHECK.xml");
                return 2;
            }

            byte[] plain = File.ReadAllBytes(args[3]);
            byte[] message;
            using (var aes = Aes.Create())
            {
                // The key lies where the server looks for it: keys/<factory number>/MMYY.key under the current folder.
                aes.Key = KeyReader.GetKey(args[2]);
                aes.GenerateIV();
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    message = new byte[16 + cipher.Length];
                    Array.Copy(aes.IV, message, 16);
                    Array.Copy(cipher, 0, message, 16, cipher.Length);
                }
            }

            using (var client = new TcpClient(args[0], int.Parse(args[1])))
            {
                NetworkStream stream = client.GetStream();
                var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
                writer.WriteLine(args[2]);
                writer.WriteLine(Convert.ToBase64String(message));
                string answer = new StreamReader(stream, Encoding.UTF8).ReadLine();
                Console.WriteLine(answer);
                return answer == "OK" ? 0 : 1;
            }
        }
    }
}
