// Stand-in for the updater library's Ed25519 signature checker, which no registry here serves.
// The signature check itself is handed on to Portable.BouncyCastle.
using System;
using System.IO;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Interfaces;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;

namespace NetSparkleUpdater.SignatureVerifiers
{
    /// <summary>
    /// Checks base64 Ed25519 signatures against a base64 32-byte public key, given directly or
    /// read from a file in the program's folder. Strict, its only mode, fails a missing key, a
    /// missing signature and a wrong signature alike.
    /// </summary>
    public class Ed25519Checker : ISignatureVerifier
    {
        private readonly byte[] _publicKey;

        public Ed25519Checker(SecurityMode mode, string publicKey, string publicKeyFile)
        {
            if (publicKey == null && publicKeyFile != null)
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, publicKeyFile);
                publicKey = File.Exists(path) ? File.ReadAllText(path) : null;
            }
            _publicKey = string.IsNullOrWhiteSpace(publicKey) ? null : Convert.FromBase64String(publicKey.Trim());
        }

        public bool VerifySignature(string signature, byte[] data)
        {
            if (_publicKey == null || string.IsNullOrWhiteSpace(signature))
            {
                return false;
            }
            var signer = new Ed25519Signer();
            signer.Init(false, new Ed25519PublicKeyParameters(_publicKey, 0));
            signer.BlockUpdate(data, 0, data.Length);
            try
            {
                return signer.VerifySignature(Convert.FromBase64String(signature.Trim()));
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
