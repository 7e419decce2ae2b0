// Stand-in for the unzip plug-in (ZipUtil): unpacks with System.IO.Compression, overwriting.
using System.IO.Compression;

public class ZipUtil
{
	public static void Unzip(string zipFilePath, string location)
	{
		ZipFile.ExtractToDirectory(zipFilePath, location, true);
	}
}
