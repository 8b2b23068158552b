// Stand-in for the native converter library that OWPMLConverterCli wraps (and for Windows' HWND__
// handle type), which can't be had here. It reads the .hwp file (a compound file, through OpenMcdf)
// and writes a .hwpx zip with the document's text, answering with HwpFilterResult codes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;
using OpenMcdf;

namespace OWPMLWrapper
{
    /// <summary>
    /// Windows 창 핸들 형식
    /// </summary>
    public struct HWND__
    {
        public int unused;
    }

    /// <summary>
    /// 네이티브 변환 라이브러리 객체
    /// </summary>
    public struct OwpmlConverterLib
    {
    }

    /// <summary>
    /// 네이티브 변환 라이브러리 호출
    /// </summary>
    public static unsafe class ConverterNative
    {
        private const string Signature = "HWP Document File";
        private const int TagParaText = 67;

        public static void* New(uint size)
        {
            return Marshal.AllocHGlobal((int)size).ToPointer();
        }

        public static void Delete(void* ptr, uint size)
        {
            Marshal.FreeHGlobal(new IntPtr(ptr));
        }

        public static OwpmlConverterLib* ConstructConverterLib(OwpmlConverterLib* lib)
        {
            *lib = new OwpmlConverterLib();
            return lib;
        }

        public static void DestroyConverterLib(OwpmlConverterLib* lib)
        {
        }

        /// <summary>
        /// HWP 문서를 HWPX 문서로 변환하고 HwpFilterResult 값을 돌려줌
        /// </summary>
        public static int FileConverter(OwpmlConverterLib* lib, HWND__* hRequestWnd, string srcPath, string srcFormat, string desPath, string desFormat)
        {
            if (srcFormat != "HWP")
                return 24;
            if (desFormat != "HWPX")
                return 25;
            if (string.IsNullOrEmpty(srcPath))
                return 31;
            if (!File.Exists(srcPath))
                return 6;
            if (string.Equals(Path.GetFullPath(srcPath), Path.GetFullPath(desPath), StringComparison.OrdinalIgnoreCase))
                return 33;

            List<string> paragraphs = new List<string>();
            RootStorage root;
            try
            {
                root = RootStorage.OpenRead(srcPath);
            }
            catch (Exception)
            {
                return 7;
            }
            using (root)
            {
                byte[] header = ReadStream(root, "FileHeader");
                if (header == null || header.Length < 40 || Encoding.ASCII.GetString(header, 0, 32) != Signature.PadRight(32, '\0'))
                    return 8;
                if (header[35] < 5)
                    return 32;
                uint properties = BitConverter.ToUInt32(header, 36);
                if ((properties & 2) != 0)
                    return 22;
                if ((properties & 4) != 0)
                    return 23;
                if ((properties & 16) != 0)
                    return 14;

                try
                {
                    Storage bodyText;
                    byte[] section;
                    if (root.TryOpenStorage("BodyText", out bodyText))
                    {
                        for (int i = 0; (section = ReadStream(bodyText, "Section" + i)) != null; i++)
                        {
                            if ((properties & 1) != 0)
                                section = Inflate(section);
                            ReadParagraphs(section, paragraphs);
                        }
                    }
                }
                catch (Exception e) when (e is InvalidDataException || e is IOException)
                {
                    return 5;
                }
            }

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(desPath)));
            }
            catch (Exception)
            {
                return 26;
            }
            try
            {
                using (FileStream file = File.Create(desPath))
                using (ZipArchive zip = new ZipArchive(file, ZipArchiveMode.Create))
                {
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry("mimetype", CompressionLevel.NoCompression).Open(), new UTF8Encoding(false)))
                        writer.Write("application/hwp+zip");
                    XElement body = new XElement("section");
                    foreach (string paragraph in paragraphs)
                        body.Add(new XElement("p", paragraph));
                    using (Stream stream = zip.CreateEntry("Contents/section0.xml").Open())
                        body.Save(stream);
                }
            }
            catch (Exception)
            {
                return 4;
            }
            return 0;
        }

        private static byte[] ReadStream(Storage storage, string name)
        {
            CfbStream stream;
            if (!storage.TryOpenStream(name, out stream))
                return null;
            using (stream)
            using (MemoryStream data = new MemoryStream())
            {
                stream.CopyTo(data);
                return data.ToArray();
            }
        }

        private static byte[] Inflate(byte[] data)
        {
            using (DeflateStream deflate = new DeflateStream(new MemoryStream(data), CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                deflate.CopyTo(output);
                return output.ToArray();
            }
        }

        /// <summary>
        /// 레코드 헤더(태그 10비트, 레벨 10비트, 크기 12비트)를 따라 PARA_TEXT 레코드의 글자를 읽음
        /// </summary>
        private static void ReadParagraphs(byte[] data, List<string> paragraphs)
        {
            int pos = 0;
            while (pos < data.Length)
            {
                if (pos + 4 > data.Length)
                    throw new InvalidDataException();
                uint header = BitConverter.ToUInt32(data, pos);
                pos += 4;
                long size = header >> 20;
                if (size == 0xFFF)
                {
                    if (pos + 4 > data.Length)
                        throw new InvalidDataException();
                    size = BitConverter.ToUInt32(data, pos);
                    pos += 4;
                }
                if (pos + size > data.Length)
                    throw new InvalidDataException();
                if ((header & 0x3FF) == TagParaText)
                {
                    StringBuilder text = new StringBuilder();
                    for (int i = pos; i + 1 < pos + size; )
                    {
                        char c = BitConverter.ToChar(data, i);
                        bool single = c == 0 || c == 10 || c == 13 || (c >= 24 && c <= 31);
                        if (c >= 32 || c == 9)
                            text.Append(c);
                        i += (c >= 32 || single) ? 2 : 16;
                    }
                    paragraphs.Add(text.ToString());
                }
                pos += (int)size;
            }
        }
    }
}
