/*
 * Encrypts and decrypts short strings for registry storage. Each call hashes the fixed key with
 * MD5 to get a 16-byte Triple DES key and uses ECB mode with PKCS7 padding. Text goes in as UTF-8
 * and comes out as Base64, so DecryptString reverses EncryptString exactly.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Preference.PrefDataSourceNet
{
   class Encrypt
   {
      static string key = "ENCRYPTION_KEY_PLACEHOLDER";

      public static string EncryptString(string strString)
      {
         byte[] tdesKey;
         byte[] data = Encoding.UTF8.GetBytes(strString);

         // Hash 
         MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
         // The key is rehashed on every call; the same key string always yields the same 16 bytes,
         // which is what lets decryption match encryption.
         tdesKey = md5.ComputeHash(ASCIIEncoding.UTF8.GetBytes(key));
         md5.Clear();

         // 3DES
         TripleDESCryptoServiceProvider des3 = new TripleDESCryptoServiceProvider();
         des3.Key = tdesKey;
         des3.Mode = CipherMode.ECB;
         des3.Padding = PaddingMode.PKCS7;
         ICryptoTransform encryptor = des3.CreateEncryptor();
         byte[] results = encryptor.TransformFinalBlock(data, 0, data.Length);
         des3.Clear();

         return Convert.ToBase64String(results, 0, results.Length);
      }

      public static string DecryptString(string strString)
      {
         byte[] tdesKey;
         // Input that is not valid Base64, or not produced by EncryptString, throws here or at
         // TransformFinalBlock.
         byte[] data = Convert.FromBase64String(strString);

         // Hash 
         MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
         tdesKey = md5.ComputeHash(ASCIIEncoding.UTF8.GetBytes(key));
         md5.Clear();

         // 3DES
         TripleDESCryptoServiceProvider des3 = new TripleDESCryptoServiceProvider();
         des3.Key = tdesKey;
         des3.Mode = CipherMode.ECB;
         des3.Padding = PaddingMode.PKCS7;
         ICryptoTransform decryptor = des3.CreateDecryptor();
         byte[] results = decryptor.TransformFinalBlock(data, 0, data.Length);
         des3.Clear();

         return ASCIIEncoding.UTF8.GetString(results);
      }
   }
}
