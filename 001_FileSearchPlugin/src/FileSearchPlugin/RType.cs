using System;
using System.Windows.Forms;

namespace FileSearchPlugin
{
	/// <summary>
	/// Text is packed into an integer and raised to an exponent modulo n. encryptT and decryptT
	/// share one modulus; decryptR uses another.
	/// </summary>
	public class RType
	{
		// constructor
		public RType()
		{
		}

		// decrypts a string using a private key known only to the creator of this project
		public static string decryptR(string text)
		{
			// this private key is known only to the creator 
			BigInteger d = new BigInteger("R_PRIVATE_EXPONENT_PLACEHOLDER", 10);
			BigInteger n = new BigInteger("37355329007724430456049083897231982021046164999533384049258181833694686531617", 10);
			return decryptText(text, d, n);
		}

		// decrypts a string using a generic private key
		public static string decryptT(string text)
		{
			// d - decryption, n - inverse key sent by creator
			BigInteger d = new BigInteger("T_PRIVATE_EXPONENT_PLACEHOLDER", 10);
			BigInteger n = new BigInteger("53416744719105552573110496325056490331056409332520077591422334952202608336767", 10);
			return decryptText(text, d, n);
		}

		// encrypt the string using a generic public key
		public static string encryptT(string text)
		{
			// e - encryption, n - decryption sent by user
			BigInteger e = new BigInteger("31102062986083368003558814642529634595991326070545851383039755349922980625619", 10);
			BigInteger n = new BigInteger("53416744719105552573110496325056490331056409332520077591422334952202608336767", 10);
			return encryptText(text, e, n);
		}

		// decrypt the cipher text, d is the private key and n is the number sent to user
		private static string decryptText(string cipher, BigInteger d, BigInteger n) {
			BigInteger temp = null;
			try {
				// Input that is not a decimal number gives "" rather than an exception; callers
				// then find no two-field value.
				temp = new BigInteger(cipher, 10);
			}
			catch (Exception e) {
				return "";
			}
			temp = temp.modPow(d, n);
			string text = "";
			// Unpacks one byte per character from the low end, prepending each, so the highest
			// byte becomes the first character. 0x4142 gives "AB". Leading zero bytes are lost.
			for(; temp > 0; temp >>= 8) {
				text = ((char)((temp)&255).IntValue()) + text;				
			}
			return text;
		}

		// encrypt the plaintext, e is the public key and n is the number sent to user
		private static string encryptText(string plain, BigInteger e, BigInteger n) {
			string cipher = "";
			BigInteger bin = new BigInteger(0);
			int i = 0;
			foreach(char a in plain.ToCharArray()) {
				// Packs the low 8 bits of each character, first character highest, with no shift
				// after the last. "AB" gives 0x4142 = 16706. Characters above 255 lose their high
				// byte. The packed value must stay below n or the text will not come back intact.
				bin |= (a&255);
				if(i != (plain.Length-1))
					bin <<= 8;
				i++;
			}
			BigInteger ecipher = bin.modPow(e, n);
			cipher = ecipher.ToString();
			return cipher;
		}
	}
}
