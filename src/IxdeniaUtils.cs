using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Project-wide helpers: enums, reflection, UI placement, random picks and the equation parser of
/// the config.
/// </summary>
public static class IxdeniaUtils
{
	/// <summary>
	/// A new array each call, in declaration order, so callers may reverse it.
	/// </summary>
	public static T[] GetEnumArray<T>()
	{
		return (T[])Enum.GetValues(typeof(T));
	}

	public static List<T> GetEnumList<T>()
	{
		return new List<T>(GetEnumArray<T>());
	}

	/// <summary>
	/// Case-sensitive; a name the enum doesn't have throws.
	/// </summary>
	public static T GetEnumFromString<T>(string name)
	{
		return (T)Enum.Parse(typeof(T), name);
	}

	public static int GetEnumIndex<T>(T value)
	{
		return Array.IndexOf(GetEnumArray<T>(), value);
	}

	public static TValue GetFieldValue<TValue, TObj>(TObj obj, string fieldName)
	{
		return (TValue)typeof(TObj).GetField(fieldName).GetValue(obj);
	}

	/// <summary>
	/// "PrimaryTurret" gives "Primary Turret".
	/// </summary>
	public static string GetSpaceSeparatedStringFromObject(object obj)
	{
		string text = obj.ToString();
		StringBuilder result = new StringBuilder();
		for (int i = 0; i < text.Length; i++)
		{
			if (i > 0 && char.IsUpper(text[i]) && char.IsLower(text[i - 1]))
			{
				result.Append(' ');
			}
			result.Append(text[i]);
		}
		return result.ToString();
	}

	public static void SetAnchoredX(Transform transform, float x)
	{
		RectTransform rectTransform = (RectTransform)transform;
		rectTransform.anchoredPosition = new Vector2(x, rectTransform.anchoredPosition.y);
	}

	public static void SetAnchoredY(Transform transform, float y)
	{
		RectTransform rectTransform = (RectTransform)transform;
		rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, y);
	}

	public static void SetAnchoredPosition(this Transform transform, Vector2 position)
	{
		((RectTransform)transform).anchoredPosition = position;
	}

	public static Vector2 GetAnchoredPosition(this Transform transform)
	{
		return ((RectTransform)transform).anchoredPosition;
	}

	/// <summary>
	/// Scales the bar along x to value / max, kept within 0..1, as the other bars of the HUD do.
	/// </summary>
	public static void SetBarWidth(GameObject bar, IxdeniaNumber value, IxdeniaNumber max)
	{
		bar.transform.localScale = new Vector2(Mathf.Clamp01((value / max).GetFloat()), 1f);
	}

	public static float mDistance(float a, float b)
	{
		return Mathf.Abs(a - b);
	}

	public static float mGetRandomFloatBetween(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// Both ends included.
	/// </summary>
	public static int mGetRandomIntBetween(int min, int max)
	{
		return UnityEngine.Random.Range(min, max + 1);
	}

	public static T mGetRandomListElement<T>(this List<T> list)
	{
		if (list.Count == 0)
		{
			return default(T);
		}
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	public static T mGetRandomArrayElement<T>(this T[] array)
	{
		return array[UnityEngine.Random.Range(0, array.Length)];
	}

	/// <summary>
	/// Picks an item with probability weight / sum of weights; weights need not add up to 1.
	/// </summary>
	public static T mGetRandomListElementFromFrequencies<T>(List<T> items, List<float> weights)
	{
		float total = 0;
		foreach (float weight in weights)
		{
			total += weight;
		}
		float pick = UnityEngine.Random.Range(0f, total);
		for (int i = 0; i < items.Count - 1; i++)
		{
			pick -= weights[i];
			if (pick < 0)
			{
				return items[i];
			}
		}
		return items[items.Count - 1];
	}

	public static bool mIsAnyOf<T>(this T value, params T[] candidates)
	{
		return Array.IndexOf(candidates, value) >= 0;
	}

	/// <summary>
	/// Evaluates an equation of the config, e.g. "BASE_UPGRADE_PRICE * 1.15 ^ (currentLevel - 1)":
	/// numbers, the named variables, + - * / ^ (right-associative, above unary minus, so -2^2 is -4)
	/// and parentheses. A malformed equation or an unknown variable throws a FormatException.
	/// </summary>
	public static IxdeniaNumber ParseMathEquation(string equation, Dictionary<string, IxdeniaNumber> variables = null)
	{
		return new EquationParser(equation, variables).Parse();
	}

	private class EquationParser
	{
		private string text;
		private int pos;
		private Dictionary<string, IxdeniaNumber> variables;

		public EquationParser(string text, Dictionary<string, IxdeniaNumber> variables)
		{
			this.text = text;
			this.variables = variables;
		}

		public IxdeniaNumber Parse()
		{
			IxdeniaNumber result = ParseSum();
			if (Peek() != '\0')
			{
				throw Error("unexpected '" + Peek() + "'");
			}
			return result;
		}

		private IxdeniaNumber ParseSum()
		{
			IxdeniaNumber result = ParseProduct();
			while (Peek() == '+' || Peek() == '-')
			{
				result = text[pos++] == '+' ? result + ParseProduct() : result - ParseProduct();
			}
			return result;
		}

		private IxdeniaNumber ParseProduct()
		{
			IxdeniaNumber result = ParseUnary();
			while (Peek() == '*' || Peek() == '/')
			{
				result = text[pos++] == '*' ? result * ParseUnary() : result / ParseUnary();
			}
			return result;
		}

		private IxdeniaNumber ParseUnary()
		{
			if (Peek() == '-')
			{
				pos++;
				return -ParseUnary();
			}
			if (Peek() == '+')
			{
				pos++;
				return ParseUnary();
			}
			return ParsePower();
		}

		private IxdeniaNumber ParsePower()
		{
			IxdeniaNumber result = ParseAtom();
			if (Peek() == '^')
			{
				pos++;
				result = result.Pow(ParseUnary());
			}
			return result;
		}

		private IxdeniaNumber ParseAtom()
		{
			char c = Peek();
			if (c == '(')
			{
				pos++;
				IxdeniaNumber result = ParseSum();
				if (Peek() != ')')
				{
					throw Error("missing ')'");
				}
				pos++;
				return result;
			}
			int start = pos;
			if (char.IsDigit(c) || c == '.')
			{
				while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.'))
				{
					pos++;
				}
				// An exponent such as 1e6 or 2.5E-3.
				if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
				{
					int afterE = pos + 1;
					if (afterE < text.Length && (text[afterE] == '+' || text[afterE] == '-'))
					{
						afterE++;
					}
					if (afterE < text.Length && char.IsDigit(text[afterE]))
					{
						pos = afterE;
						while (pos < text.Length && char.IsDigit(text[pos]))
						{
							pos++;
						}
					}
				}
				try
				{
					return new IxdeniaNumber(text.Substring(start, pos - start));
				}
				catch (FormatException)
				{
					throw Error("bad number '" + text.Substring(start, pos - start) + "'");
				}
			}
			if (char.IsLetter(c) || c == '_')
			{
				while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_'))
				{
					pos++;
				}
				string name = text.Substring(start, pos - start);
				if (variables == null || !variables.ContainsKey(name))
				{
					throw Error("unknown variable '" + name + "'");
				}
				return variables[name];
			}
			throw Error(c == '\0' ? "unexpected end" : "unexpected '" + c + "'");
		}

		/// <summary>
		/// The next character after blanks, '\0' at the end.
		/// </summary>
		private char Peek()
		{
			while (pos < text.Length && char.IsWhiteSpace(text[pos]))
			{
				pos++;
			}
			return pos < text.Length ? text[pos] : '\0';
		}

		private FormatException Error(string problem)
		{
			return new FormatException("Equation \"" + text + "\": " + problem + " at " + pos);
		}
	}
}
