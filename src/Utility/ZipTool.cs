using System.IO;
using System.IO.Compression;

/// <summary>
/// GZip of byte arrays (custom level JSON travels gzipped).
/// </summary>
public class ZipTool
{
    /// <summary>
    /// level 0 stores, 1 to 5 are fast, 6 to 8 optimal, 9 smallest.
    /// </summary>
    public byte[] GZipData(byte[] data, int level)
    {
        CompressionLevel compression = level <= 0 ? CompressionLevel.NoCompression
            : level <= 5 ? CompressionLevel.Fastest
            : level <= 8 ? CompressionLevel.Optimal : CompressionLevel.SmallestSize;
        using (MemoryStream output = new MemoryStream())
        {
            using (GZipStream gzip = new GZipStream(output, compression))
            {
                gzip.Write(data, 0, data.Length);
            }
            return output.ToArray();
        }
    }

    public byte[] UnZipData(byte[] data)
    {
        using (GZipStream gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
        using (MemoryStream output = new MemoryStream())
        {
            gzip.CopyTo(output);
            return output.ToArray();
        }
    }
}
