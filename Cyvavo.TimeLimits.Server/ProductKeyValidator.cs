/*
 * Turns a product key into a license. A null key gives null, and a serial on the embedded revoked
 * list raises RevokedLicenseException. Any other key must carry a password whose RSA SHA-1
 * signature verifies against the embedded public key.
 */
using System;
using System.Collections.Generic;
using Cyvavo.TimeLimits.Common;
using System.Security.Cryptography;

namespace Cyvavo.TimeLimits.Server {
	public class ProductKeyValidator: IProductKeyValidator {
		public ProductLicense Validate (ProductKey key) {
			if (key == null) return null;

			// Check for a revoked product key.
			var names = new List<string> (Properties.Resources.RevokedLicenses.Split (new[] {"\r\n", ","}, StringSplitOptions.RemoveEmptyEntries));
			// Revoked serials come from a resource string split on CRLF and commas. Each one is
			// normalized with Base32.Normalize before the exact match against key.Serial.
			var normalized = names.ConvertAll (i => Base32.Normalize (i));
			if(normalized.Contains(key.Serial)) throw new RevokedLicenseException();

			return ConvertNonNullKeyToLicense (key);
		}

		private ProductLicense ConvertNonNullKeyToLicense (ProductKey key) {
			byte[] publicKey = Convert.FromBase64String (
			
			"v8Kfez958YwVcQdMu4+dxLU9I4gwqOfRfln4hdiOg35nCdtztq6rNeX9dYIwoaLLl1JjVP8pclZXQb2d83n17GxCkLTQkLrWe48x5Vq4F8LzotHtdwQgaw/Gv67Dhx42Vfu2EkpmN7xXHTNifLCkXFTwyoXtULqUzlcavUB2v1g="
			
			);
			SHA1 hasher = new SHA1Managed();
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
			rsa.FromXmlString ("<RSAKeyValue><Modulus>xcUeVPuMQrGy23+pIfV8hXnGJk7dApGihghBo2AKyIJaEBt5SVOogZ1o48WTNdXczP1NJC/NwAPjwuXgue+uk0tTSHgxUKiZ01nE16MZApbWGsJqj3/TqkxUzjJySO+v/98GIOapi7GIgquLPLmuTwwPVP0Lrlb6lQUBQnZoMDU=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>");
			// Any exception raised here, including the invalid-password one, reaches the caller as
			// an ArgumentException that keeps the cause as its inner exception.
			try {
				var license = new ProductLicense (key, 10);
				var originalData = new List<byte> (license.Password).ToArray ();
				if (rsa.VerifyData (originalData, hasher, publicKey)) return license;
				throw new ArgumentException ("The password within the key is invalid.", "key");
			} catch (Exception ex) {
				throw new ArgumentException ("The key could not be decrypted.", "key", ex);
			}
		}
	}
}
