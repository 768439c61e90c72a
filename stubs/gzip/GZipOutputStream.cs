// Stand-in for the gzip library's GZipOutputStream (SharpZipLib-style): writes gzip data through System.IO.Compression; disposing it finishes the data.
using System.IO;
using System.IO.Compression;

public class GZipOutputStream : GZipStream
{
	public GZipOutputStream(Stream baseOutputStream) : base(baseOutputStream, CompressionMode.Compress)
	{
	}
}
