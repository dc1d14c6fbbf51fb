/*
 * Keeps a password only as text that is stored as given. SetPassword hashes plain text to its MD5
 * hex digest, while storePassword takes a value that is already hashed.
 */
using System;
using FileZillaConfig.Helpers;

namespace FileZillaConfig.Types
{
    public class Password
    {
        #region fields
        private String _password = "";
        #endregion
        #region methods
        public void SetPassword(String plainPassword)
        {
            // Null stores an empty string, an empty string stores the MD5 digest of zero bytes,
            // and lengths 1 to 5 throw.
            if (String.IsNullOrEmpty(plainPassword) || plainPassword.Length >= 6)
            {
                _password = MD5Hash.CalculateMD5Hash(plainPassword);
            }
            else
            {
                throw new Exception("Minimum password length is 6 characters.");
            }
        }
        public void storePassword(String hashedPassword)
        {
            // The value is stored without hashing or any format check.
            _password = hashedPassword;
        }
        public void Clear()
        {
            // Returns to the empty string the field starts with.
            _password = "";
        }
        #endregion
        #region properties
        // get only
        public String Get
        {
            get { return _password; }
        }
        #endregion
    }
}
