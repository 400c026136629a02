/*
 * Stores a key with a value typed as string, long or double. Each setter clears all values before
 * setting one flag, so at most one Is flag is true.
 */
namespace LorvaTor
{
	public struct kv
	{
		public string key;

		public bool IsString;
		public string valueString;

		public bool IsLong;
		public long valueLong;

		public bool IsDouble;
		public double valueDouble;

		public void SetValueString(string i_String)
		{
			ClearValues();
			IsString = true;
			valueString = i_String;
		}

		public void SetValueLong(long i_Long)
		{
			ClearValues();
			IsLong = true;
			valueLong = i_Long;
		}

		public void SetValueDouble(double i_Double)
		{
			ClearValues();
			IsDouble = true;
			valueDouble = i_Double;
		}

		/// <summary>
		/// After clearing, valueString is string.Empty rather than null, and all flags are false,
		/// which means no type is set.
		/// </summary>
		public void ClearValues()
		{
			IsString = false;
			valueString = string.Empty;

			IsLong = false;
			valueLong = 0;

			IsDouble = false;
			valueDouble = 0;
		}
	}
}
