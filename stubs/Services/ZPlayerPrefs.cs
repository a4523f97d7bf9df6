// Stand-in for the ZPlayerPrefs asset (not available here): PlayerPrefs with keys and values AES-encrypted under a key from password and salt.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs
{
    const string DefaultPassword = "zpp-default-password", DefaultSalt = "zpp-default-salt";
    static byte[] cryptKey = Derive(DefaultPassword, DefaultSalt);

    // Empty or missing password/salt keep the built-in default.
    public static void Initialize(string newPassword, string newSalt) =>
        cryptKey = Derive(string.IsNullOrEmpty(newPassword) ? DefaultPassword : newPassword, string.IsNullOrEmpty(newSalt) ? DefaultSalt : newSalt);

    static byte[] Derive(string password, string salt) =>
        Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), Encoding.UTF8.GetBytes(salt), 10000, HashAlgorithmName.SHA256, 32);

    // AES-CBC with the IV taken from an HMAC of the text, so the same key name always encrypts the same way.
    static string Encrypt(string text)
    {
        byte[] plain = Encoding.UTF8.GetBytes(text);
        byte[] iv = HMACSHA256.HashData(cryptKey, plain).AsSpan(0, 16).ToArray();
        using var aes = Aes.Create();
        aes.Key = cryptKey;
        byte[] cipher = aes.EncryptCbc(plain, iv);
        byte[] all = new byte[16 + cipher.Length];
        iv.CopyTo(all, 0); cipher.CopyTo(all, 16);
        return Convert.ToBase64String(all);
    }

    // Null when the stored text was not written under the current key.
    static string Decrypt(string stored)
    {
        try
        {
            byte[] all = Convert.FromBase64String(stored);
            using var aes = Aes.Create();
            aes.Key = cryptKey;
            return Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(16), all.AsSpan(0, 16)));
        }
        catch (Exception) { return null; }
    }

    public static bool HasKey(string key) => PlayerPrefs.HasKey(Encrypt(key));
    public static void SetString(string key, string value) => PlayerPrefs.SetString(Encrypt(key), Encrypt(value ?? ""));
    public static string GetString(string key)
    {
        string k = Encrypt(key);
        return PlayerPrefs.HasKey(k) ? Decrypt(PlayerPrefs.GetString(k)) ?? "" : "";
    }
    public static void SetInt(string key, int value) => SetString(key, value.ToString());
    public static int GetInt(string key) => GetInt(key, 0, true);
    // decrypt false reads a plain PlayerPrefs int stored under the key itself.
    public static int GetInt(string key, int defaultValue, bool decrypt)
    {
        if (!decrypt) return PlayerPrefs.GetInt(key, defaultValue);
        string k = Encrypt(key);
        return PlayerPrefs.HasKey(k) && int.TryParse(Decrypt(PlayerPrefs.GetString(k)), out int v) ? v : defaultValue;
    }
}
