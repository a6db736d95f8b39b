/*
 * Decompresses a gzip file fully into memory with Ionic.Zlib. It then creates destDir if needed
 * and writes the bytes there, replacing any file with that name.
 */
using System.IO;
using Ionic.Zlib;

public class GZipUtil
{
    /// <summary>
    /// 把gzip文件解压到目录下，文件名默认为去掉.gz后的源文件名(没有.gz时覆盖源文件)
    /// </summary>
    public static void Decompress(string srcFile, string destDir, string destFileName)
    {
        if (destFileName == null)
        {
            destFileName = Path.GetFileName(srcFile);
            if (destFileName.EndsWith(".gz"))
            {
                // "a.txt.gz" becomes "a.txt". A name without .gz is kept, so writing into the
                // source's own folder replaces the source.
                destFileName = destFileName.Substring(0, destFileName.Length - 3);
            }
        }
        byte[] data;
        using (FileStream src = File.OpenRead(srcFile))
        using (GZipStream gzip = new GZipStream(src, CompressionMode.Decompress))
        using (MemoryStream memoryStream = new MemoryStream())
        {
            gzip.CopyTo(memoryStream);
            data = memoryStream.ToArray();
        }
        if (!Directory.Exists(destDir))
        {
            Directory.CreateDirectory(destDir);
        }
        // The write happens only after the whole stream has decompressed, so a corrupt archive
        // throws before any folder or file is created.
        File.WriteAllBytes(Path.Combine(destDir, destFileName), data);
    }
}
