using System;
using System.Security.Cryptography;

/// <summary>
/// Encrypts option.dat's one line and back: Rijndael with a key and IV derived from the password
/// (PasswordDeriveBytes, the password's length as salt), Unicode text, Base64.
/// </summary>
public class ASE256 {
	private const string password = "PLACEHOLDER_OPTION_KEY";

	public ASE256 () {
	}

	public string AESEncrypt256(string InputText){
		RijndaelManaged RijndaelCipher = new RijndaelManaged();
		byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(InputText);
		byte[] Salt = System.Text.Encoding.ASCII.GetBytes(password.Length.ToString());
		PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(password, Salt);
		ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);
		cryptoStream.Write(PlainText, 0, PlainText.Length);
		cryptoStream.FlushFinalBlock();
		string EncryptedData = Convert.ToBase64String(memoryStream.ToArray());
		cryptoStream.Close();
		memoryStream.Close();
		return EncryptedData;
	}

	/// <summary>
	/// An unreadable line gives an empty string: CNetWork.Start decrypts outside its try and
	/// rewrites the file when the fields do not parse.
	/// </summary>
	public string AESDecrypt256(string InputText){
		try{
			RijndaelManaged RijndaelCipher = new RijndaelManaged();
			byte[] encryptedData = Convert.FromBase64String(InputText);
			byte[] Salt = System.Text.Encoding.ASCII.GetBytes(password.Length.ToString());
			PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(password, Salt);
			ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
			CryptoStream cryptoStream = new CryptoStream(new System.IO.MemoryStream(encryptedData), Decryptor, CryptoStreamMode.Read);
			System.IO.MemoryStream plain = new System.IO.MemoryStream();
			cryptoStream.CopyTo(plain);
			cryptoStream.Close();
			return System.Text.Encoding.Unicode.GetString(plain.ToArray());
		}catch(Exception){
			return "";
		}
	}
}
