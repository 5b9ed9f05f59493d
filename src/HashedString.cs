/*
 * Keeps a string next to an MD5 hash of it, so that a value changed without going through the
 * setter can be detected. The setter and Check both hash through the static string overload of
 * CalcHash. Reading Value verifies the hash unless IsDefault holds; on a mismatch it empties the
 * value and hash, then throws with both in the message.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public class HashedString
{
	private string _value;

	private string _hash;

	private readonly string _defVal;

	public HashedString(string value, string hash, string defVal)
	{
		this._value = value;
		this._hash = hash;
		this._defVal = defVal;
	}

	public HashedString(string defVal)
	{
		this._defVal = defVal;
		this._value = string.Empty;
		this._hash = string.Empty;
	}

	public HashedString()
	{
		this._value = string.Empty;
		this._hash = string.Empty;
		this._defVal = "0";
	}

	public virtual string Value
	{
		get
		{
			this.Check();
			return this._value;
		}
		set
		{
			this._value = value;
			this._hash = HashedString.CalcHash(value);
		}
	}

	public string Hash
	{
		get
		{
			return this._hash;
		}
	}

	/// <summary>
	/// With a null or empty default, only a null or empty value counts as default; otherwise the
	/// value must equal the default text exactly.
	/// </summary>
	public bool IsDefault()
	{
		if (string.IsNullOrEmpty(this._defVal))
		{
			return string.IsNullOrEmpty(this._value);
		}
		return this._value.Equals(this._defVal);
	}

	protected void Check()
	{
		if (!this.IsDefault() && this._hash != HashedString.CalcHash(this._value))
		{
			string message = this._value + " - " + this._hash;
			this._value = string.Empty;
			this._hash = string.Empty;
			throw new SystemException("Hash value corrupted : '" + message + "'.");
		}
	}

	/// <summary>
	/// Hashes a fixed prefix followed by the number's decimal text.
	/// </summary>
	protected virtual string CalcHash(int value)
	{
		return HashedString.CalcHash("asd123" + value);
	}

	protected static string CalcHash(string stringForHash)
	{
		UTF8Encoding unicode = new UTF8Encoding();
		byte[] bytes = unicode.GetBytes(stringForHash);
		MD5CryptoServiceProvider mdCrypto = new MD5CryptoServiceProvider();
		byte[] hash = mdCrypto.ComputeHash(bytes);
		string stringBuilder = hash.Aggregate(string.Empty, (string current, byte t) => current + Convert.ToString(t, 16).PadLeft(2, '0'));
		return stringBuilder.PadLeft(32, '0');
	}
}
