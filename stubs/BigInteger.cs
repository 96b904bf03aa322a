// Stand-in for the arbitrary-precision BigInteger class that RType uses, which no package registry
// serves. It has only the members that RType calls and hands the arithmetic to
// System.Numerics.BigInteger.
using System;

public class BigInteger
{
	private System.Numerics.BigInteger value;

	private BigInteger(System.Numerics.BigInteger inValue)
	{
		value = inValue;
	}

	public BigInteger(long inValue)
	{
		value = inValue;
	}

	/// <summary>
	/// Parses digits in the radix (2 to 36), with an optional leading minus; anything else throws
	/// a FormatException.
	/// </summary>
	public BigInteger(string digits, int radix)
	{
		int start = digits.StartsWith("-") ? 1 : 0;
		if (digits.Length == start)
		{
			throw new FormatException("No digits in \"" + digits + "\".");
		}
		for (int i = start; i < digits.Length; i++)
		{
			int digit = Char.IsDigit(digits[i]) ? digits[i] - '0' : Char.IsLetter(digits[i]) ? Char.ToLower(digits[i]) - 'a' + 10 : radix;
			if (digit >= radix)
			{
				throw new FormatException("\"" + digits + "\" is not a number in radix " + radix + ".");
			}
			value = value * radix + digit;
		}
		if (start == 1)
		{
			value = -value;
		}
	}

	public BigInteger modPow(BigInteger exp, BigInteger n)
	{
		return new BigInteger(System.Numerics.BigInteger.ModPow(value, exp.value, n.value));
	}

	/// <summary>
	/// The lowest 32 bits.
	/// </summary>
	public int IntValue()
	{
		return unchecked((int)(uint)(value & uint.MaxValue));
	}

	public static implicit operator BigInteger(long inValue)
	{
		return new BigInteger(inValue);
	}

	public static bool operator >(BigInteger a, BigInteger b)
	{
		return a.value > b.value;
	}

	public static bool operator <(BigInteger a, BigInteger b)
	{
		return a.value < b.value;
	}

	public static BigInteger operator >>(BigInteger a, int shift)
	{
		return new BigInteger(a.value >> shift);
	}

	public static BigInteger operator <<(BigInteger a, int shift)
	{
		return new BigInteger(a.value << shift);
	}

	public static BigInteger operator &(BigInteger a, BigInteger b)
	{
		return new BigInteger(a.value & b.value);
	}

	public static BigInteger operator |(BigInteger a, BigInteger b)
	{
		return new BigInteger(a.value | b.value);
	}

	public override string ToString()
	{
		return value.ToString();
	}
}
