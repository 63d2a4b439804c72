/*
 * Encrypts and decrypts strings with Rijndael at default settings and a 256-bit key. The key and
 * IV come from PasswordDeriveBytes, built on a fixed password and a salt made of the ASCII digits
 * of that password's length. Plain text travels as UTF-16 bytes and cipher text as Base64, so both
 * methods must derive the key and IV the same way.
 */
using System.Security.Cryptography; 
using System.Text; 
using System.IO; 

public class TextCrypt{ 
  /// <summary>
  /// Changing this makes previously encrypted files undecryptable, since both methods derive their
  /// key and IV from it.
  /// </summary>
  const string Password = "PASSWORD_PLACEHOLDER"; 
  public static string AESEncrypt256(string InputText) 
    { 
       RijndaelManaged rijndael = new RijndaelManaged(); 
       byte[] InputArray = Encoding.Unicode.GetBytes(InputText); 
       byte[] salt_array = Encoding.ASCII.GetBytes(Password.Length.ToString()); 
       PasswordDeriveBytes passwordBytes = new PasswordDeriveBytes(Password, salt_array); 
       
       // Successive GetBytes calls return successive derived bytes, so the 32-byte key must be
       // taken before the 16-byte IV, exactly as in the decryptor.
       ICryptoTransform encryptor = rijndael.CreateEncryptor(passwordBytes.GetBytes(32), passwordBytes.GetBytes(16)); 
       
       MemoryStream memoryStream = new MemoryStream(); 
       CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write); 
       
       cryptoStream.Write(InputArray, 0, InputArray.Length); 
       cryptoStream.FlushFinalBlock(); 
       
       byte[] ResultArray = memoryStream.ToArray(); 
       memoryStream.Close(); 
       cryptoStream.Close(); 
       
       // For example, a two-character input is 4 bytes, padded to one 16-byte block, giving 24
       // Base64 characters.
       string Result = System.Convert.ToBase64String(ResultArray); 
       
       return Result; 
    } 
    
    public static string AESDecrypt256(string InputText) 
    { 
       RijndaelManaged rijndael = new RijndaelManaged(); 
       
       byte[] InputArray = System.Convert.FromBase64String(InputText); 
       
       byte[] salt_array = Encoding.ASCII.GetBytes(Password.Length.ToString()); 
       PasswordDeriveBytes passwordBytes = new PasswordDeriveBytes(Password, salt_array); 
       
       ICryptoTransform decryptor = rijndael.CreateDecryptor(passwordBytes.GetBytes(32), passwordBytes.GetBytes(16)); 
       
       MemoryStream memoryStream = new MemoryStream(InputArray); 
       CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read); 
       
       // Decrypted text is never longer than the cipher text, so this buffer is large enough; only
       // the counted bytes are decoded.
       byte[] ResutlArray = new byte[InputArray.Length]; 
       int decryptedCount = cryptoStream.ReadAtLeast(ResutlArray, ResutlArray.Length, false); 
       
       memoryStream.Close(); 
       cryptoStream.Close(); 
       
       string Result = Encoding.Unicode.GetString(ResutlArray, 0, decryptedCount); 
       
       return Result; 
    } 
} 
