/*
 * Static helpers that encrypt ASCII text with TripleDES in CBC mode into an uppercase hex string,
 * convert between byte arrays and hex text, and hash UTF-8 text into a lowercase hex MD5 digest.
 * SimpleTripleDes produces its output through ByteArrayToString, and StringToByteArray turns that
 * hex form back into bytes.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

public class Encription
{
	public static string SimpleTripleDes(string Data)
	{
		byte[] key = Encoding.ASCII.GetBytes("REPLACE_WITH_24BYTE_KEY!");
		byte[] iv = Encoding.ASCII.GetBytes("IV_8BYTE");
	
		byte[] s = Encoding.ASCII.GetBytes(Data);
		byte[] en = new byte[0];
	
		TripleDES alg = TripleDES.Create();
		alg.IV = iv;
		alg.Key = key;
		alg.Mode = CipherMode.CBC;
		alg.Padding = PaddingMode.PKCS7;

		ICryptoTransform trans = alg.CreateEncryptor();
		// TransformFinalBlock encrypts all input in one call, and PKCS7 padding rounds the result
		// up to whole 8-byte blocks, so the hex length is a multiple of 16.
		en = trans.TransformFinalBlock(s, 0, s.Length);
		
		return ByteArrayToString(en);
	}

	public static string ByteArrayToString(byte[] ba)
	{
		string hex = BitConverter.ToString(ba);
		return hex.Replace("-", string.Empty);
	}

	public static byte[] StringToByteArray(String hex)
	{
	  int numChars = hex.Length;
	  byte[] bytes = new byte[numChars / 2];
	  for (int i = 0; i < numChars; i += 2)
		bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
	  return bytes;
	}
	
	public static string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		// Convert the hash bytes to a string (base 16)
		string hashString = string.Empty;

		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}
}
