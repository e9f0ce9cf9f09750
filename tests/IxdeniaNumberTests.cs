/*
 * Checks the big number type and the equation parser: arithmetic and comparison past double's
 * range, null operands, HUD and natural strings, text and JSON round trips, and config formulas
 * with variables. Each fact builds fresh values and shares no state with the others.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Xunit;

// The big number (arithmetic past double's range, HUD formatting, text and JSON forms)
// and the equation parser of the config.
public class IxdeniaNumberTests
{
	static IxdeniaNumber N(string text) { return new IxdeniaNumber(text); }

	[Fact]
	public void ArithmeticAndComparison_GoPastDoubleRange()
	{
		// 1e600 is past double's limit near 1.8e308, yet it prints, compares and divides back to
		// 1e300 exactly.
		IxdeniaNumber big = N("1e300") * N("1e300");
		Assert.Equal("1e600", big.ToString());
		Assert.True(big > N("9.99e599") && big < N("1.01e600"));
		Assert.Equal(N("1e300"), big / N("1e300"));

		IxdeniaNumber googol = new IxdeniaNumber(10).Pow(100);
		// Adding 5 to 10^100 changes nothing, because a small addend vanishes next to a value this
		// large.
		Assert.Equal(googol, googol + 5);
		Assert.Equal(IxdeniaNumber.ZERO, googol - googol);
		Assert.True(googol > 1e38f && googol - N("1e99") < googol);
		Assert.True(-googol * googol < -googol);

		Assert.Equal(1024, new IxdeniaNumber(2).Pow(10));
		// 2^2000 is about 1.15e602, so it falls between 10^602 and 10^603.
		IxdeniaNumber twoTo2000 = new IxdeniaNumber(2).Pow(new IxdeniaNumber(2000));
		Assert.True(twoTo2000 > new IxdeniaNumber(10).Pow(602) && twoTo2000 < new IxdeniaNumber(10).Pow(603));
		Assert.Equal(3, new IxdeniaNumber(3.7f).Floor());
		Assert.True(1.5f / new IxdeniaNumber(3) == 0.5f && new IxdeniaNumber(7) >= 7);
	}

	[Fact]
	public void NullOperand_CountsAsZero_ForAFieldNeverSet()
	{
		// Null += 25 gives 25, so a null operand counts as zero and the sum is a new non-null
		// number.
		IxdeniaNumber damageDealtSinceBeginning = null;
		damageDealtSinceBeginning += 25;
		damageDealtSinceBeginning += N("1e400");
		Assert.Equal(N("1e400"), damageDealtSinceBeginning);
		Assert.True(damageDealtSinceBeginning != null);
	}

	[Fact]
	public void Formatting_CompactForHud_NaturalForIntParse()
	{
		// 999.9 prints as 999 and 999999 as 999K, so the HUD form cuts digits off instead of
		// rounding up.
		Assert.Equal("999", new IxdeniaNumber(999.9f).ToFormattedString());
		Assert.Equal("3.61", new IxdeniaNumber(1.9f).Pow(2).ToFormattedString());
		Assert.Equal("1.5K", new IxdeniaNumber(1500).ToFormattedString());
		Assert.Equal("999K", new IxdeniaNumber(999999).ToFormattedString());
		Assert.Equal("1.23M", new IxdeniaNumber(1234567).ToFormattedString());
		Assert.Equal("-12.3B", N("-12345678901").ToFormattedString());
		// After K, M and B come letter pairs, such as aa at 1e15 and bc at 1e100.
		Assert.Equal("4.56aa", N("4.567e15").ToFormattedString());
		Assert.Equal("10bc", new IxdeniaNumber(10).Pow(100).ToFormattedString());

		// The natural form writes every integer digit with no suffix and no fraction, so int.Parse
		// reads 1234 from 1234.9.
		Assert.Equal(1234, int.Parse(new IxdeniaNumber(1234.9f).NaturalString()));
		Assert.Equal("1" + new string('0', 100), new IxdeniaNumber(10).Pow(100).NaturalString());
	}

	[Fact]
	public void TextAndJson_RoundTrip()
	{
		Assert.Equal(new IxdeniaNumber(1.5f), N("1.5"));
		// The .5 after 400 digits is lost at that size, and 25e299 is normalised to 2.5e300.
		Assert.Equal(N("1e400"), N("1" + new string('0', 400) + ".5"));
		Assert.Equal("2.5e300", N("25e299").ToString());

		var saved = new List<IxdeniaNumber> { 12, new IxdeniaNumber(0.1), N("2.5e300") * N("1e1000"), null };
		string json = JsonSerializer.Serialize(saved);
		// Numbers are written as JSON strings and null stays null, so reading back gives an equal
		// list; a bare JSON number is read as well.
		Assert.Equal("[\"12\",\"0.1\",\"2.5e1300\",null]", json);
		Assert.Equal(saved, JsonSerializer.Deserialize<List<IxdeniaNumber>>(json));
		Assert.Equal(new IxdeniaNumber(3), JsonSerializer.Deserialize<IxdeniaNumber>("3"));
	}

	[Fact]
	public void Equation_ConfigKinds_WithVariablesPrecedencePowerAndParentheses()
	{
		var variables = new Dictionary<string, IxdeniaNumber> { { "BASE_UPGRADE_PRICE", 200 }, { "currentLevel", 3 }, { "sector", 500 } };
		// 200 * 1.1^(3 - 1) = 200 * 1.21 = 242 after Floor.
		Assert.Equal(242, IxdeniaUtils.ParseMathEquation("BASE_UPGRADE_PRICE * 1.1 ^ (currentLevel - 1)", variables).Floor());
		Assert.Equal(14, IxdeniaUtils.ParseMathEquation("2 + 3 * 4"));
		Assert.Equal(20, IxdeniaUtils.ParseMathEquation("(2 + 3) * 4"));
		// Power is right-associative: 3^2 = 9, then 2^9 = 512. Unary minus binds looser than ^, so
		// -2^2 is -4.
		Assert.Equal(512, IxdeniaUtils.ParseMathEquation("2 ^ 3 ^ 2"));
		Assert.Equal(-4, IxdeniaUtils.ParseMathEquation("-2^2"));
		// Equal precedence runs left to right: 10 - 4 = 6, then 4 / 2 * 2 = 4, then 6 - 4 = 2.
		Assert.Equal(2, IxdeniaUtils.ParseMathEquation("10 - 4 - 4 / 2 * 2"));
		Assert.Equal(N("1e150"), IxdeniaUtils.ParseMathEquation("10 ^ (sector - 200) / 1e150", variables));
	}

	[Fact]
	public void Equation_Malformed_ThrowsFormatException()
	{
		// An unclosed parenthesis, a trailing operator, a variable with no dictionary given and an
		// unknown symbol each throw FormatException.
		Assert.Throws<FormatException>(() => IxdeniaUtils.ParseMathEquation("2 * (3 + 4"));
		Assert.Throws<FormatException>(() => IxdeniaUtils.ParseMathEquation("2 +"));
		Assert.Throws<FormatException>(() => IxdeniaUtils.ParseMathEquation("sector * 2"));
		Assert.Throws<FormatException>(() => IxdeniaUtils.ParseMathEquation("3 $ 4"));
	}
}
