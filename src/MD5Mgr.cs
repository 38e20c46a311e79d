using System;
using System.IO;
using System.Security.Cryptography;

/// <summary>
/// Hashes are uppercase hex with no separators, 32 characters, e.g. bytes 0A FF give "0AFF".
/// </summary>
public class md5Mgr {
	/// <summary>
	/// 获取MD5
	/// </summary>
	/// <param name="buffer">Buffer.</param>
	/// <param name="index">Index.</param>
	/// <param name="count">Count.</param>
	public static string getMD5Buffer(byte[] buffer, int index, int count)
	{
		if (buffer == null)
		{
			// A null buffer gives an empty string, but the overloads that read buffer.Length throw
			// before reaching here.
			return string.Empty;
		}
		string md5 = null;
		MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider();
		byte[] hash = provider.ComputeHash(buffer, index, count);
		md5 = BitConverter.ToString(hash);
		md5 = md5.Replace("-", string.Empty);
		return md5;
	}

	/// <summary>
	/// 获取MD5
	/// </summary>
	/// <param name="filePath">File path.</param>
	public static string getMD5Buffer(string filePath)
	{
		if (!File.Exists(filePath))
		{
			// A missing file gives an empty string, so two missing files compare as equal.
			return string.Empty;
		}
		FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
		byte[] buffer = new byte[stream.Length];
		stream.Read(buffer, 0, (int)stream.Length);
		stream.Close();
		stream.Dispose();
		return getMD5Buffer(buffer, 0, buffer.Length);
	}

	/// <summary>
	/// 比较文件MD5是否相同
	/// </summary>
	/// <param name="path1">缓存文件路径</param>
	/// <param name="path2">下载文件路径</param>
	public static bool CompareMD5(string path1, string path2)
	{
		return getMD5Buffer(path1).Equals(getMD5Buffer(path2));
	}

	/// <summary>
	/// 比较数组与文件的MD5是否相同
	/// </summary>
	/// <param name="buffer">下载后的byte数组</param>
	/// <param name="filePath">缓存的文件路径</param>
	public static bool CompareMD5(byte[] buffer, string filePath)
	{
		return getMD5Buffer(buffer, 0, buffer.Length).Equals(getMD5Buffer(filePath));
	}

	/// <summary>
	/// 验证byte数组与指定MD5是否相同
	/// </summary>
	/// <param name="buffer">Buffer.</param>
	/// <param name="md5">Md5.</param>
	public static bool CheckMD5(byte[] buffer, string md5) {
		// The comparison is case-sensitive against uppercase hex, so a lowercase md5 never
		// matches.
		return getMD5Buffer (buffer, 0, buffer.Length).Equals(md5);
	}

	/// <summary>
	/// 验证文件与指定MD5是否相同
	/// </summary>
	/// <param name="filePath">File path.</param>
	/// <param name="md5">Md5.</param>
	public static bool CheckMD5(string filePath, string md5) {
		return getMD5Buffer (filePath).Equals (md5);
	}
}
