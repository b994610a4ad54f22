using System;
using System.Security.Permissions;
using System.Security.Cryptography;

internal class RSA {

	public RSA () {}
	/// <summary>
	/// Expects a base64 DER public key whose second element holds the key bytes; publicMod and
	/// publicExp are overwritten, and malformed input throws from the decode or the reflected
	/// calls.
	/// </summary>
	public static void SimpleParseASN1 (string asker, ref byte [] publicMod, ref byte[] publicExp)
	{
		byte [] decodedStr = Convert.FromBase64String(asker);
		// Resolved by name, so type is null wherever Mono.Security.ASN1 is absent.
		Type type = Type.GetType ("Mono.Security.ASN1");
		System.Reflection.ConstructorInfo cInfo = type.GetConstructor(new Type [] {typeof(byte [])});
		System.Reflection.PropertyInfo vInfo = type.GetProperty ("Value");
		System.Reflection.PropertyInfo iInfo = type.GetProperty ("Item");
		// create the result tag
		object myTag = cInfo.Invoke(new object[] {decodedStr});
		// the actual key is encased in a tag, so unwrap the value
		object valueTag = iInfo.GetValue(myTag, new object [] {1});
		byte [] thisArr = (byte [])vInfo.GetValue (valueTag, null);
		// Drops the leading byte of the element value before reparsing it as ASN.1; a zero-length
		// value makes this length negative and throws.
		byte [] newArr = new byte [thisArr.Length - 1];
		Array.Copy(thisArr, 1, newArr, 0, thisArr.Length - 1);
		myTag = cInfo.Invoke(new object[] {newArr});
		// get the modulus and exponent tags
		object modTag = iInfo.GetValue (myTag, new object [] {0});
		object expTag = iInfo.GetValue (myTag, new object [] {1});
		// return the modulus and exponent value
		publicMod = (byte [])vInfo.GetValue (modTag, null);
		publicExp = (byte [])vInfo.GetValue (expTag, null);
		
		return;
	}
}
