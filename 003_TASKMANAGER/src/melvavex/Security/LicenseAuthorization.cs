using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace TASK_MANAGER.melvavex.Security
{
    /// <summary>Проверка подписи лицензии</summary>
    public static class LicenseAuthorization
    {
        /// <summary>
        /// Checks the licence's Signature (Base64) over its LicenseTerms with the RSA public key
        /// given as XML. A licence that does not verify, or a key that cannot be read, is refused
        /// with a SecurityException; only a licence that verifies returns true.
        /// </summary>
        public static bool ValidateLicense(License lic, string publicKey, bool is_dialog = false, bool is_user = false, string user = null)
        {
            // is_dialog marks a licence just chosen in the dialog, is_user the saved licence of
            // the current user; they only shape the message.
            string source = is_dialog ? "The selected license" : is_user ? "The saved license" : "The license";
            if (!string.IsNullOrEmpty(user))
            {
                source = source + " of " + user;
            }

            bool verified = false;
            try
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(publicKey);
                    byte[] terms = Encoding.UTF8.GetBytes(lic.LicenseTerms);
                    byte[] signature = Convert.FromBase64String(lic.Signature);
                    verified = rsa.VerifyData(terms, "SHA256", signature);
                }
            }
            catch (Exception ex)
            {
                throw new SecurityException(source + " cannot be verified: " + ex.Message);
            }

            if (!verified)
            {
                throw new SecurityException(source + " is not valid.");
            }

            return true;
        }
    }
}
