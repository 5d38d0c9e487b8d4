/*
 * Declares string encryption and decryption around a settable encryption key string.
 */
namespace Core.Services
{
    public interface ICrypto
    {
        string EncryptionKey { get; set; }
        string Encrypt(string clearText);
        string Decrypt(string cipherText);
    }
}
