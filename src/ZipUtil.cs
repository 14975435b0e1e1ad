/*
 * Forwards zip and unzip requests to a static Java class through Unity's Android bridge, so these
 * calls work only on Android.
 */
using UnityEngine;

public class ZipUtil
{
	//android 解压
	public static void Unzip(string zipFilePath,string location)
	{
		// The using block releases the Java class reference after the single call.
		using (AndroidJavaClass ajc = new AndroidJavaClass("com.tsw.zipper")) 
		{
			ajc.CallStatic("unzip",zipFilePath,location);
		}
	}

	//android 压缩
	public static void Zip(string zipFileName, params string[] files)
	{
		using (AndroidJavaClass ajc = new AndroidJavaClass("com.tsw.zipper")) 
		{
			ajc.CallStatic("zip",zipFileName,files);
		}
	}
}
