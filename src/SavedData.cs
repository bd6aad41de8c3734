using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// One saved JSON text per key, stored AES-encrypted in a file under Application.persistentDataPath.
/// </summary>
public class SavedData
{
	private static readonly byte[] _cipherKey = SHA256.HashData(Encoding.UTF8.GetBytes("SavedData"));

	public string decryptedData;

	/// <summary>
	/// The saved data of the key, or null when nothing was saved under it.
	/// </summary>
	public static SavedData Load(string key)
	{
		string path = PathOf(key);
		if (!File.Exists(path))
		{
			return null;
		}
		byte[] stored = File.ReadAllBytes(path);
		using (Aes aes = Aes.Create())
		{
			aes.Key = _cipherKey;
			byte[] plain = aes.DecryptCbc(stored.AsSpan(16).ToArray(), stored.AsSpan(0, 16).ToArray());
			return new SavedData { decryptedData = Encoding.UTF8.GetString(plain) };
		}
	}

	public static void Save(object data, string key)
	{
		StringBuilder sb = new StringBuilder();
		new JsonWriter(sb, new JsonWriterSettings()).Write(data);
		Save(sb.ToString(), key);
	}

	public static void Save(string json, string key)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = _cipherKey;
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(json), aes.IV);
			Directory.CreateDirectory(Application.persistentDataPath);
			byte[] stored = new byte[aes.IV.Length + cipher.Length];
			aes.IV.CopyTo(stored, 0);
			cipher.CopyTo(stored, aes.IV.Length);
			File.WriteAllBytes(PathOf(key), stored);
		}
	}

	private static string PathOf(string key)
	{
		return Path.Combine(Application.persistentDataPath, key + ".sav");
	}
}
