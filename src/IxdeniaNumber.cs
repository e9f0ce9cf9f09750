using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// The big number of the game: value = mantissa * 10^exponent, so money and HP go past double's
/// range. Between 1e-100 and 1e100 the exponent is 0 and the mantissa is the plain double, so
/// ordinary values compute exactly as doubles do; outside it the mantissa is kept in [1, 10).
/// Immutable: every operator returns a new number. A null operand counts as zero, so a field
/// that was never set can be added to.
/// </summary>
[Serializable]
[JsonConverter(typeof(IxdeniaNumberJsonConverter))]
public class IxdeniaNumber : IComparable<IxdeniaNumber>, IEquatable<IxdeniaNumber>
{
	public static readonly IxdeniaNumber ZERO = new IxdeniaNumber(0);

	private const int PLAIN_LIMIT = 100;
	private static readonly string[] SUFFIXES = { "", "K", "M", "B", "T" };

	private double mantissa;
	private long exponent;

	public IxdeniaNumber(int value) : this((double)value, 0)
	{
	}

	/// <summary>
	/// Takes the float's shortest decimal form, so 1.9f is 1.9 and not 1.8999999761581421.
	/// </summary>
	public IxdeniaNumber(float value) : this(double.Parse(value.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture), 0)
	{
	}

	public IxdeniaNumber(double value) : this(value, 0)
	{
	}

	/// <summary>
	/// Takes "12", "1.5", "-3", "2.5e300" and "2.5E+30": what ToString writes and the config holds.
	/// </summary>
	public IxdeniaNumber(string text)
	{
		string s = text.Trim();
		int ePos = s.IndexOfAny(new[] { 'e', 'E' });
		long exp = ePos < 0 ? 0 : long.Parse(s.Substring(ePos + 1), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		string significand = ePos < 0 ? s : s.Substring(0, ePos);
		bool negative = significand.StartsWith("-");
		string digits = significand.TrimStart('-', '+');
		int point = digits.IndexOf('.');
		if (point >= 0)
		{
			exp -= digits.Length - point - 1;
			digits = digits.Remove(point, 1);
		}
		if (digits.Length == 0 || !IsAllDigits(digits))
		{
			throw new FormatException("Not a number: " + text);
		}
		digits = digits.TrimStart('0');
		// At most 17 significant digits fit a double; the rest only move the exponent.
		if (digits.Length > 17)
		{
			exp += digits.Length - 17;
			digits = digits.Substring(0, 17);
		}
		if (digits.Length == 0 || Math.Abs(exp + digits.Length) < 300)
		{
			// Within double's range the double parser rounds the text exactly.
			Set(double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture), 0);
			return;
		}
		// Read as d.ddd, so the mantissa is rounded once, exactly as written.
		double m = double.Parse(digits.Substring(0, 1) + "." + digits.Substring(1), CultureInfo.InvariantCulture);
		Set(negative ? -m : m, exp + digits.Length - 1);
	}

	private IxdeniaNumber(double m, long e)
	{
		Set(m, e);
	}

	private static bool IsAllDigits(string s)
	{
		foreach (char c in s)
		{
			if (c < '0' || c > '9')
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Puts m * 10^e in its one canonical form (see the class comment).
	/// </summary>
	private void Set(double m, long e)
	{
		if (m == 0 || double.IsNaN(m) || double.IsInfinity(m))
		{
			mantissa = m == 0 ? 0 : m;
			exponent = 0;
			return;
		}
		long shift = (long)Math.Floor(Math.Log10(Math.Abs(m)));
		long magnitude = e + shift;
		if (magnitude < PLAIN_LIMIT && magnitude > -PLAIN_LIMIT)
		{
			mantissa = e >= 0 ? m * Math.Pow(10, e) : m / Math.Pow(10, -e);
			exponent = 0;
			return;
		}
		m /= Math.Pow(10, shift);
		// Log10 may be off by one next to a power of ten.
		if (Math.Abs(m) >= 10)
		{
			m /= 10;
			magnitude++;
		}
		else if (Math.Abs(m) < 1)
		{
			m *= 10;
			magnitude--;
		}
		mantissa = m;
		exponent = magnitude;
	}

	private static IxdeniaNumber OrZero(IxdeniaNumber n)
	{
		return n ?? ZERO;
	}

	public static implicit operator IxdeniaNumber(int value)
	{
		return new IxdeniaNumber(value);
	}

	public static implicit operator IxdeniaNumber(float value)
	{
		return new IxdeniaNumber(value);
	}

	public static IxdeniaNumber operator +(IxdeniaNumber a, IxdeniaNumber b)
	{
		a = OrZero(a);
		b = OrZero(b);
		long e = Math.Max(a.exponent, b.exponent);
		// The smaller operand is scaled down to the larger one's exponent; far below it, it
		// becomes 0, as it would in any 17-digit arithmetic.
		return new IxdeniaNumber(a.mantissa * Math.Pow(10, a.exponent - e) + b.mantissa * Math.Pow(10, b.exponent - e), e);
	}

	public static IxdeniaNumber operator -(IxdeniaNumber a)
	{
		a = OrZero(a);
		return new IxdeniaNumber(-a.mantissa, a.exponent);
	}

	public static IxdeniaNumber operator -(IxdeniaNumber a, IxdeniaNumber b)
	{
		return a + (-b);
	}

	public static IxdeniaNumber operator *(IxdeniaNumber a, IxdeniaNumber b)
	{
		a = OrZero(a);
		b = OrZero(b);
		return new IxdeniaNumber(a.mantissa * b.mantissa, a.exponent + b.exponent);
	}

	public static IxdeniaNumber operator /(IxdeniaNumber a, IxdeniaNumber b)
	{
		a = OrZero(a);
		b = OrZero(b);
		if (b.mantissa == 0)
		{
			throw new DivideByZeroException();
		}
		return new IxdeniaNumber(a.mantissa / b.mantissa, a.exponent - b.exponent);
	}

	public static bool operator <(IxdeniaNumber a, IxdeniaNumber b)
	{
		return OrZero(a).CompareTo(b) < 0;
	}

	public static bool operator >(IxdeniaNumber a, IxdeniaNumber b)
	{
		return OrZero(a).CompareTo(b) > 0;
	}

	public static bool operator <=(IxdeniaNumber a, IxdeniaNumber b)
	{
		return OrZero(a).CompareTo(b) <= 0;
	}

	public static bool operator >=(IxdeniaNumber a, IxdeniaNumber b)
	{
		return OrZero(a).CompareTo(b) >= 0;
	}

	/// <summary>
	/// Unlike the arithmetic, == keeps null apart from zero, so null checks still work.
	/// </summary>
	public static bool operator ==(IxdeniaNumber a, IxdeniaNumber b)
	{
		if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
		{
			return ReferenceEquals(a, b);
		}
		return a.Equals(b);
	}

	public static bool operator !=(IxdeniaNumber a, IxdeniaNumber b)
	{
		return !(a == b);
	}

	public int CompareTo(IxdeniaNumber other)
	{
		return (this - other).mantissa.CompareTo(0.0);
	}

	public bool Equals(IxdeniaNumber other)
	{
		return !ReferenceEquals(other, null) && mantissa == other.mantissa && exponent == other.exponent;
	}

	public override bool Equals(object obj)
	{
		return Equals(obj as IxdeniaNumber);
	}

	public override int GetHashCode()
	{
		return mantissa.GetHashCode() ^ exponent.GetHashCode();
	}

	public IxdeniaNumber Pow(int power)
	{
		return Pow((double)power);
	}

	public IxdeniaNumber Pow(IxdeniaNumber power)
	{
		return Pow(power.GetDouble());
	}

	/// <summary>
	/// Math.Pow while the result stays a plain double (2^10 is exactly 1024), logarithms past it.
	/// </summary>
	private IxdeniaNumber Pow(double power)
	{
		if (mantissa == 0 || power == 0)
		{
			return new IxdeniaNumber(Math.Pow(mantissa, power));
		}
		double log = power * (Math.Log10(Math.Abs(mantissa)) + exponent);
		if (exponent == 0 && Math.Abs(log) < PLAIN_LIMIT)
		{
			return new IxdeniaNumber(Math.Pow(mantissa, power));
		}
		double e = Math.Floor(log);
		double m = Math.Pow(10, log - e);
		// A negative base keeps its sign for odd whole powers.
		if (mantissa < 0 && Math.Abs(power % 2) == 1)
		{
			m = -m;
		}
		return new IxdeniaNumber(m, (long)e);
	}

	public IxdeniaNumber Floor()
	{
		if (exponent == 0)
		{
			return new IxdeniaNumber(Math.Floor(mantissa));
		}
		// Past 1e100 every double is whole; below 1e-100 only the sign is left.
		if (exponent > 0)
		{
			return this;
		}
		return mantissa > 0 ? ZERO : new IxdeniaNumber(-1);
	}

	public float GetFloat()
	{
		return (float)GetDouble();
	}

	private double GetDouble()
	{
		return exponent == 0 ? mantissa : mantissa * Math.Pow(10, exponent);
	}

	/// <summary>
	/// The form the string constructor parses back: "1.5", "1024", "2.5e300".
	/// </summary>
	public override string ToString()
	{
		string m = mantissa.ToString("R", CultureInfo.InvariantCulture);
		return exponent == 0 ? m : m + "e" + exponent.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The whole part as plain digits (decimals dropped), e.g. "1234" for 1234.9.
	/// </summary>
	public string NaturalString()
	{
		if (exponent <= 0)
		{
			return Math.Truncate(GetDouble()).ToString("F0", CultureInfo.InvariantCulture);
		}
		string digits = mantissa.ToString("R", CultureInfo.InvariantCulture).Replace(".", "");
		string sign = digits.StartsWith("-") ? "-" : "";
		digits = digits.TrimStart('-');
		return sign + digits.PadRight((int)exponent + 1, '0');
	}

	/// <summary>
	/// Compact HUD form: three significant digits, cut (not rounded) so a price is never shown
	/// below what it is, and a suffix per thousand: 999, 1.5K, 12.3M, 100B, 1.23T, 4.56aa
	/// (aa, ab, ..., zz follow T), then scientific form: 1.23e2100.
	/// </summary>
	public string ToFormattedString()
	{
		if (mantissa < 0)
		{
			return "-" + (-this).ToFormattedString();
		}
		bool belowOne = exponent < 0 || (exponent == 0 && mantissa < 1);
		long magnitude = belowOne ? 0 : (exponent != 0 ? exponent : (long)Math.Floor(Math.Log10(mantissa)));
		long group = magnitude / 3;
		if (group >= SUFFIXES.Length + 26 * 26)
		{
			return Cut(mantissa, 2) + "e" + exponent;
		}
		double scaled = exponent != 0 ? mantissa * Math.Pow(10, exponent - 3 * group) : mantissa / Math.Pow(10, 3 * group);
		// Log10 may be off by one next to a power of ten.
		if (scaled >= 1000)
		{
			scaled /= 1000;
			group++;
		}
		int decimals = scaled >= 100 ? 0 : (scaled >= 10 ? 1 : 2);
		return Cut(scaled, decimals) + GetSuffix(group);
	}

	private static string Cut(double value, int decimals)
	{
		double factor = Math.Pow(10, decimals);
		double cut = Math.Floor(value * factor + 1e-9) / factor;
		return cut.ToString("0.##", CultureInfo.InvariantCulture);
	}

	private static string GetSuffix(long group)
	{
		if (group < SUFFIXES.Length)
		{
			return SUFFIXES[group];
		}
		long index = group - SUFFIXES.Length;
		return "" + (char)('a' + index / 26) + (char)('a' + index % 26);
	}
}

/// <summary>
/// Writes an IxdeniaNumber as its ToString text, and reads that text (or a plain JSON number) back.
/// </summary>
public class IxdeniaNumberJsonConverter : JsonConverter<IxdeniaNumber>
{
	public override IxdeniaNumber Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
	{
		if (reader.TokenType == JsonTokenType.Number)
		{
			return new IxdeniaNumber(reader.GetDouble());
		}
		return new IxdeniaNumber(reader.GetString());
	}

	public override void Write(Utf8JsonWriter writer, IxdeniaNumber value, JsonSerializerOptions options)
	{
		writer.WriteStringValue(value.ToString());
	}
}
