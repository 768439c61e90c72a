// Stand-in for the gzip library's GzipStreamUtil: Init sets the library up on device; .NET's System.IO.Compression needs no setup.
public static class GzipStreamUtil
{
	public static void Init()
	{
	}
}
