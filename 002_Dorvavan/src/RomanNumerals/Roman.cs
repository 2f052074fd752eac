namespace RomanNumerals
{
	/// <summary>
	/// Writes a whole number in Roman numerals, for example 3 gives "III" and 14 gives "XIV".
	/// </summary>
	public static class Roman
	{
		private static readonly int[] Values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
		private static readonly string[] Numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

		public static string ToRoman(int number)
		{
			string roman = string.Empty;
			for (int i = 0; i < Values.Length; i++)
			{
				while (number >= Values[i])
				{
					roman += Numerals[i];
					number -= Values[i];
				}
			}
			return roman;
		}
	}
}
