/*
 * String encryption and decryption contract; the generic overloads let the caller pick any
 * parameterless SymmetricAlgorithm type.
 */
using System.Security.Cryptography;

namespace DorbeRo.Managers
{
    public interface ICryptoManager
    {
        string Encrypt(string value);
        string Encrypt<T>(string value) where T : SymmetricAlgorithm, new();
        string Decrypt(string value);
        string Decrypt<T>(string value) where T : SymmetricAlgorithm, new();
    }
}
