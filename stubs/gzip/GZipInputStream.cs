// Stand-in for the gzip library's GZipInputStream (SharpZipLib-style): reads gzip data through System.IO.Compression.
using System.IO;
using System.IO.Compression;

public class GZipInputStream : GZipStream
{
	public GZipInputStream(Stream baseInputStream) : base(baseInputStream, CompressionMode.Decompress)
	{
	}
}
