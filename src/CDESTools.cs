/*
 * Turns strings into Base64 DES ciphertext and back again. Both the DES key and the IV come from
 * the UTF-8 bytes of a text key, and ResizeBytesArray fits those bytes to the 8 bytes DES expects.
 * The same key text therefore always yields the same key and IV, so output from EncryptString
 * decrypts with DecryptString.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RestoreLib
{
	public class CDESTools
	{
		public static string EncryptString(string str, string key)
		{
			if (str == null || key == null)
			{
				return null;
			}
			byte[] source = Encoding.UTF8.GetBytes(str);
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			byte[] keybytes = Encoding.UTF8.GetBytes(key);
			// A key shorter than 8 bytes is padded with zeros and a longer one is cut short; for
			// example, the 3 bytes of "abc" become those 3 bytes followed by five zeros.
			des.Key = ResizeBytesArray(keybytes, des.Key.Length);
			des.IV = ResizeBytesArray(keybytes, des.IV.Length);
			byte[] encrypted;
			using (MemoryStream ms = new MemoryStream())
			{
				ICryptoTransform encryptor = des.CreateEncryptor();
				using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
				{
					cs.Write(source, 0, source.Length);
					cs.FlushFinalBlock();
					// The buffer must be read after FlushFinalBlock writes the padded last block
					// and before the CryptoStream is disposed, because disposing it also closes
					// the MemoryStream. Empty input still yields one 8-byte padding block.
					encrypted = ms.ToArray();
				}
			}
			return Convert.ToBase64String(encrypted);
		}

		public static string DecryptString(string str, string key)
		{
			if (str == null || key == null)
			{
				return null;
			}
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			byte[] keybytes = Encoding.UTF8.GetBytes(key);
			des.Key = ResizeBytesArray(keybytes, des.Key.Length);
			des.IV = ResizeBytesArray(keybytes, des.IV.Length);
			// Bad Base64 input, or a key that does not match, can throw here or while reading; the
			// callers in CRestoreLib run this inside try blocks.
			byte[] source = Convert.FromBase64String(str);
			string result;
			using (MemoryStream ms = new MemoryStream(source))
			{
				ICryptoTransform decryptor = des.CreateDecryptor();
				using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
				using (StreamReader reader = new StreamReader(cs, Encoding.UTF8))
				{
					result = reader.ReadToEnd();
				}
			}
			return result;
		}

		public static byte[] ResizeBytesArray(byte[] bytes, int newsize)
		{
			if (bytes == null || newsize < 0)
			{
				return null;
			}
			byte[] newbytes = new byte[newsize];
			if (bytes.Length < newsize)
			{
				for (int i = 0; i < bytes.Length; i++)
				{
					newbytes[i] = bytes[i];
				}
			}
			else
			{
				for (int i = 0; i < newsize; i++)
				{
					// XOR into a freshly zeroed array leaves each byte unchanged, so this branch
					// keeps the first newsize bytes.
					newbytes[i] ^= bytes[i];
				}
			}
			return newbytes;
		}
	}
}
