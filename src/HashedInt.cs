/*
 * Keeps an integer next to an MD5 hash of it, so that a value changed without going through the
 * setter can be detected. Setting Value stores the hash from the virtual CalcHash. Reading Value
 * runs Check first, which recomputes the hash and compares it unless the value matches the default
 * text.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public class HashedInt
{
	private int _value;

	private string _hash;

	private readonly string _defVal;

	public HashedInt(int value, string hash, string defVal)
	{
		this._value = value;
		this._hash = hash;
		this._defVal = defVal;
	}

	/// <summary>
	/// Starts at the parsed default with no hash, and Check passes because IsDefault holds.
	/// </summary>
	public HashedInt(string defVal)
	{
		this._defVal = defVal;
		this._value = this.GetDefaultVal();
		this._hash = string.Empty;
	}

	public HashedInt()
	{
		this._value = 0;
		this._hash = string.Empty;
		this._defVal = "0";
	}

	public virtual int Value
	{
		get
		{
			this.Check();
			return this._value;
		}
		set
		{
			this._value = value;
			this._hash = this.CalcHash(value);
		}
	}

	public string Hash
	{
		get
		{
			return this._hash;
		}
	}

	public int GetDefaultVal()
	{
		return int.Parse(this._defVal);
	}

	public bool IsDefault()
	{
		return this._value.ToString().Equals(this._defVal);
	}

	protected void Check()
	{
		// A default value is accepted without a hash, but any other value must match its stored
		// hash, or it is reset to the default before the exception is thrown.
		if (!this.IsDefault() && this._hash != this.CalcHash(this._value))
		{
			this._value = this.GetDefaultVal();
			this._hash = string.Empty;
			throw new SystemException("Hash value corrupted.");
		}
	}

	protected virtual string CalcHash(int value)
	{
		return HashedInt.CalcHash("asd123" + value);
	}

	protected static string CalcHash(string stringForHash)
	{
		UTF8Encoding unicode = new UTF8Encoding();
		byte[] bytes = unicode.GetBytes(stringForHash);
		MD5CryptoServiceProvider mdCrypto = new MD5CryptoServiceProvider();
		byte[] hash = mdCrypto.ComputeHash(bytes);
		// Each of the 16 MD5 bytes becomes two lowercase hex digits, so byte 10 gives "0a" and the
		// whole hash is 32 characters.
		string stringBuilder = hash.Aggregate(string.Empty, (string current, byte t) => current + Convert.ToString(t, 16).PadLeft(2, '0'));
		return stringBuilder.PadLeft(32, '0');
	}
}
