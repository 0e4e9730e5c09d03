/*
 * Defines WPF ValidationRule classes that check text typed into bound controls: decimal doubles,
 * hexadecimal byte lists and numbers, decimal integers with optional ranges and lists of taken
 * values, a file path, and ASCII or non-empty strings. Each rule reads the value as text and
 * returns a ValidationResult whose message explains any failure. Rules with a size or length
 * rebuild their regular expression in the property setter, so the pattern always follows the last
 * value assigned. No rule keeps state between calls apart from these configured properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace EmulatorFrontendWpf.Utils.ControlUtils.Validation;

public class DoubleRule : ValidationRule
{
	public override ValidationResult Validate(object value, CultureInfo info)
	{
		var errorMessage = "Value must be a valid double. (e.g. 12.34)";
		// Anything that is not a string, null included, skips every check and gets the generic
		// message.
		if (value is string v)
		{
			// Commas are refused before parsing, since double.TryParse here uses the current
			// culture and could read a comma as a group or decimal separator.
			if (v.Contains(","))
			{
				return new ValidationResult(false, "Value must not contain ','.");
			}

			if (double.TryParse(v, out double d))
			{
				// A successful parse can still yield NaN or infinity from the culture's symbols
				// for them, so both are rejected afterwards.
				if (double.IsNaN(d))
				{
					return new ValidationResult(false, $"Value is not a number. {errorMessage}");
				}

				if (double.IsInfinity(d))
				{
					return new ValidationResult(false, $"Value is infinite. {errorMessage}");
				}
				return new ValidationResult(true, null);
			}
		}
		return new ValidationResult(false, errorMessage);
	}
}
public class HexArrayRule : ValidationRule
{
	/// <summary>
	/// The number of two-digit byte pairs required; null until set.
	/// </summary>
	private int? length;
	public int? Length
	{
		get => length;
		set
		{
			length = value;
			// Rebuilds the pattern on every assignment. With Length 3 it accepts "0A 1B 2C" and
			// "0A1B2C", because each pair may be followed by one whitespace character, so a
			// trailing space also passes.
			HexRegex = new Regex("^([0-9a-fA-F]{2}\\s?){" + length + "}$");
		}
	}
	/// <summary>
	/// This default applies when Length is never set: zero to 64 pairs, so an empty string is
	/// valid.
	/// </summary>
	private Regex HexRegex { get; set; } = new Regex("^([0-9a-fA-F]{2}\\s?){0,64}$");
	public HexArrayRule(int length)
	{
		Length = length;
	}
	public HexArrayRule() { }
	public override ValidationResult Validate(object value, CultureInfo info)
	{
		if (!HexRegex.IsMatch((string)value))
		{
			string s = "Please specify a valid hexadecimal byte list. (Format: 00 00 ...)";
			if (Length > 0)
			{
				string example = "00";
				// Builds a sample with Length pairs, so Length 3 gives "00 00 00"; with Length
				// unset, the comparison above is false and no sample is built.
				for (int i = 2; i <= Length; i++)
				{
					example += " 00";
				}
				s = "Please specify a valid hexadecimal byte list. (Size: " + Length + ", Format: " + example + ")";
			}
			return new ValidationResult(false, s);
		}
		return new ValidationResult(true, null);
	}
}
public class HexBlacklistRule : ValidationRule
{
	/// <summary>
	/// Values already in use; a match fails validation even when the text is well formed.
	/// </summary>
	public List<int> Blacklist { get; set; } = new List<int>();

	public string PropertyName { get; set; } = "Value";

	public string InstanceName { get; set; } = "Instance";

	private int? size;
	public int? Size
	{
		get => size;
		set
		{
			size = value;
			// Size is in bits and is divided by 8 to get the digit-pair count, so Size 16 requires
			// exactly two pairs, as in "0x12AB".
			HexRegex = new Regex("^0[xX]([0-9a-fA-F]{2}){" + size / (int?)8 + "}$");
		}
	}
	/// <summary>
	/// Without Size, any even number of hex digits after the prefix matches, including a bare "0x",
	/// which the conversion in Validate then rejects.
	/// </summary>
	private Regex HexRegex { get; set; } = new Regex("^0[xX]([0-9a-fA-F]{2})*$");

	public HexBlacklistRule(List<int> blacklist)
	{
		Blacklist = blacklist;
	}

	/// <summary>
	/// This overload and the sized one below default instanceName to null, which switches Validate
	/// to the shorter "is already used" message instead of keeping "Instance".
	/// </summary>
	public HexBlacklistRule(List<int> blacklist, string propertyName, string instanceName = null)
	{
		Blacklist = blacklist;
		PropertyName = propertyName;
		InstanceName = instanceName;
	}

	public HexBlacklistRule(int size, List<int> blacklist)
	{
		Size = size;
		Blacklist = blacklist;
	}

	public HexBlacklistRule(int size, List<int> blacklist, string propertyName, string instanceName = null)
	{
		Size = size;
		Blacklist = blacklist;
		PropertyName = propertyName;
		InstanceName = instanceName;
	}
	public override ValidationResult Validate(object value, CultureInfo info)
	{
		int number;
		string errorMessage = "Please specify a valid hexadecimal number. (Format: 0x...)";
		if (Size > 0)
		{
			string example = "0x";
			// Appends one "00" per started byte: Size 16 runs for i = 1 and 9, giving "0x0000".
			for (int i = 1; i <= Size; i += 8)
			{
				example += "00";
			}
			errorMessage = "Please specify a valid " + Size + "-bit hexadecimal number. (Format: " + example + ")";
		}
		try
		{
			// Convert.ToInt32 with base 16 accepts an optional 0x prefix, throws on malformed or
			// out-of-range text, and reads eight-digit values with the top bit set as negatives,
			// so "0xFFFFFFFF" is compared with the blacklist as -1.
			number = Convert.ToInt32((string)value, 16);
		}
		catch
		{
			return new ValidationResult(false, errorMessage);
		}
		// The pattern is checked after conversion, so "0x1", which converts, still fails for its
		// odd digit count.
		if (!HexRegex.IsMatch((string)value))
		{
			return new ValidationResult(false, errorMessage);
		}
		// The blacklist is consulted only once both format checks have passed.
		if (Blacklist.Contains(number))
		{
			if (string.IsNullOrEmpty(InstanceName))
			{
				return new ValidationResult(false, $"{PropertyName} is already used.");
			}
			return new ValidationResult(false, $"{PropertyName} already used in another {InstanceName}.");
		}
		return new ValidationResult(true, null);
	}
}
public class HexIntRangeRule : ValidationRule
{
	public int? Min { get; set; }
	public int? Max { get; set; }

	public HexIntRangeRule(int min, int max)
	{
		Min = min;
		Max = max;
	}
	public HexIntRangeRule() { }
	public override ValidationResult Validate(object value, CultureInfo info)
	{
		try
		{
			// Accepts hex with or without a 0x prefix; Min and Max are compared against the signed
			// result.
			int num = Convert.ToInt32((string)value, 16);
			// When both bounds are set, an out-of-range value gets the combined message; the
			// single-bound checks below matter only when one bound is null.
			if (Min.HasValue && Max.HasValue && (num < Min || num > Max))
			{
				return new ValidationResult(false, $"Value must be between {Min} and {Max}.");
			}
			if (Min.HasValue && num < Min)
			{
				return new ValidationResult(false, $"Value must not be below {Min}.");
			}
			if (Max.HasValue && num > Max)
			{
				return new ValidationResult(false, $"Value must not exceed {Max}.");
			}
			return new ValidationResult(true, null);
		}
		catch
		{
			return new ValidationResult(false, "Please specify a valid hexadecimal number.");
		}
	}
}
public class HexRule : ValidationRule
{
	private int? size;
	public int? Size
	{
		get => size;
		set
		{
			size = value;
			HexRegex = new Regex("^0[xX]([0-9a-fA-F]{2}){" + size / (int?)8 + "}$");
		}
	}
	private Regex HexRegex { get; set; } = new Regex("^0[xX]([0-9a-fA-F]{2})*$");
	public HexRule(int size)
	{
		Size = size;
	}
	public HexRule() { }
	public override ValidationResult Validate(object value, CultureInfo info)
	{
		// Only the format is checked; with Size unset, any even digit count matches, a bare "0x"
		// included.
		if (!HexRegex.IsMatch((string)value))
		{
			string s = "Please specify a valid hexadecimal number. (Format: 0x...)";
			if (Size > 0)
			{
				string example = "0x";
				for (int i = 1; i <= Size; i += 8)
				{
					example += "00";
				}
				s = "Please specify a valid " + Size + "-bit hexadecimal number. (Format: " + example + ")";
			}
			return new ValidationResult(false, s);
		}
		return new ValidationResult(true, null);
	}
}
public class IntegerRangeBlacklistRule : ValidationRule
{
	public int? Min { get; set; }
	public int? Max { get; set; }
	/// <summary>
	/// Checked before the range, so a taken value reports as used even if it is also out of range.
	/// </summary>
	public List<int> Blacklist { get; set; } = new List<int>();
	
	public string PropertyName { get; set; } = "Value";
	
	public string InstanceName { get; set; } = "Instance";
	
	public IntegerRangeBlacklistRule(List<int> blacklist)
	{
		Blacklist = blacklist;
	}
	public IntegerRangeBlacklistRule(List<int> blacklist, string propertyName, string instanceName)
	{
		Blacklist = blacklist;
		PropertyName = propertyName;
		InstanceName = instanceName;
	}
	public IntegerRangeBlacklistRule(int min, int max, List<int> blacklist)
	{
		Min = min;
		Max = max;
		Blacklist = blacklist;
	}
	public IntegerRangeBlacklistRule(int min, int max, List<int> blacklist, string propertyName, string instanceName)
	{
		Min = min;
		Max = max;
		Blacklist = blacklist;
		PropertyName = propertyName;
		InstanceName = instanceName;
	}
	public IntegerRangeBlacklistRule() { }
	public override ValidationResult Validate(object value, CultureInfo info)
	{
		try
		{
			// int.Parse uses the current culture; empty, non-numeric or out-of-int-range text
			// throws and is reported by the catch below.
			int num = int.Parse((string)value);
			if (Blacklist.Contains(num))
			{
				return new ValidationResult(false, $"{PropertyName} already used in another {InstanceName}.");
			}
			if (Min.HasValue && Max.HasValue && (num < Min || num > Max))
			{
				return new ValidationResult(false, $"Value must be between {Min} and {Max}.");
			}
			if (Min.HasValue && num < Min)
			{
				return new ValidationResult(false, $"Value must not be below {Min}.");
			}
			if (Max.HasValue && num > Max)
			{
				return new ValidationResult(false, $"Value must not exceed {Max}.");
			}
			return new ValidationResult(true, null);
		}
		catch
		{
			return new ValidationResult(false, "Please specify a valid integer.");
		}
	}
}
public class IntegerRangeRule : ValidationRule
{
	public int? Min { get; set; }
	public int? Max { get; set; }
	/// <summary>
	/// A single extra value that is allowed outside Min..Max.
	/// </summary>
	public int? AdditionalValue { get; set; }
	public IntegerRangeRule(int min, int max, int? additionalValue = null)
	{
		Min = min;
		Max = max;
		AdditionalValue = additionalValue;
	}
	public IntegerRangeRule() { }
	public override ValidationResult Validate(object value, CultureInfo info)
	{
		try
		{
			int num = int.Parse((string)value);
			string errorMessage = null;
			if (Min.HasValue && Max.HasValue && (num < Min || num > Max))
			{
				errorMessage = $"Value must be between {Min} and {Max}";
			}
			else if (Min.HasValue && num < Min)
			{
				errorMessage = $"Value must not be below {Min}";
			}
			else if (Max.HasValue && num > Max)
			{
				errorMessage = $"Value must not exceed {Max}";
			}
			// AdditionalValue is consulted only after a range failure. With Min 1, Max 10 and
			// AdditionalValue 0, input 0 passes, while 11 yields "Value must be between 1 and 10,
			// or be 0.".
			if (errorMessage != null && AdditionalValue.HasValue)
			{
				if (num == AdditionalValue)
				{
					return new ValidationResult(true, null);
				}
				errorMessage += $", or be {AdditionalValue}";
			}
			if (errorMessage != null)
			{
				errorMessage += ".";
			}
			return new ValidationResult(errorMessage == null, errorMessage);
		}
		catch
		{
			return new ValidationResult(false, "Please specify a valid integer.");
		}
	}
}

public class SimplicityCommanderPath : ValidationRule
{
    public override ValidationResult Validate(object value, CultureInfo info)
    {
        // An empty path is accepted, so the setting can be left blank.
        if (String.IsNullOrEmpty((string)value))
        {
            return new ValidationResult(true,null);
        }

        // File.Exists is false for a directory, so a folder path fails as not found.
        if (!File.Exists((string)value))
        {
            return new ValidationResult(false, "Path not found.");
        }
        return new ValidationResult(true, null);
    }
}
public class StringAsciiHalfRule : ValidationRule
{
	public override ValidationResult Validate(object value, CultureInfo info)
	{
		if (string.IsNullOrEmpty((string)value))
		{
			return new ValidationResult(false, "Value cannot be empty.");
		}
		string s = (string)value;
		for (int i = 0; i < s.Length; i++)
		{
			// Compares UTF-16 code units, so any char above 127, surrogates included, fails.
			if (s[i] > 127)
			{
				return new ValidationResult(false, "Value must only contain non-extended ASCII characters.");
			}
		}
		return new ValidationResult(true, null);
	}
}
public class StringAsciiRule : ValidationRule
{
	public override ValidationResult Validate(object value, CultureInfo info)
	{
		if (string.IsNullOrEmpty((string)value))
		{
			return new ValidationResult(false, "Value cannot be empty.");
		}
		// UTF-8 writes only chars 0 to 127 as one byte each, so the byte count equals the char
		// count exactly when all chars are ASCII; "é" gives 2 bytes for 1 char.
		if (System.Text.Encoding.UTF8.GetByteCount((string)value) != ((string)value).Length)
		{
			return new ValidationResult(false, "Value must only contain ASCII characters.");
		}
		return new ValidationResult(true, null);
	}
}
public class StringUtf8Rule : ValidationRule
{
	public override ValidationResult Validate(object value, CultureInfo info)
	{
		// Only null or empty text is refused; any other string passes.
		if (string.IsNullOrEmpty((string)value))
		{
			return new ValidationResult(false, "Value cannot be empty.");
		}
		return new ValidationResult(true, null);
	}
}
