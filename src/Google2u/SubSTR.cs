/*
 * Holds the English subscription texts, one Row per rowIds value, reached through the shared
 * Instance, whose GetRow looks a row up by the id's number.
 */
namespace Google2u
{
	/// <summary>
	/// The subscription texts, one row per id, in English.
	/// </summary>
	public class SubSTR
	{
		public enum rowIds
		{
			REGISTER_TITLE,
			REGISTER_BODY,
			ERROR_REGISTER_INSUFFICIENT_NUMBER,
			ERROR_TELCO_NOT_SUPPORTED,
			ERROR_INVALID_CREDENTIALS,
			ERROR_GENERIC_CONNECTION,
			MYSTERYBOX_BODY_ZALVAREX,
			MYSTERYBOX_BODY_GOOGLE
		}

		public class Row
		{
			public string _EN;

			public Row(string en)
			{
				_EN = en;
			}
		}

		/// <summary>
		/// The one shared copy; its rows are fixed once built.
		/// </summary>
		public static readonly SubSTR Instance = new SubSTR();

		// In rowIds order. ERROR_GENERIC_CONNECTION takes the error text as {0}.
		readonly Row[] rows =
		{
			new Row("REGISTER"),
			new Row("Enter your 11-digit mobile number to subscribe and get free gems every day."),
			new Row("Please enter a complete 11-digit mobile number."),
			new Row("Sorry, your mobile network is not supported yet."),
			new Row("The mobile number or code is not valid."),
			new Row("Could not reach the server {0}. Please try again."),
			new Row("Tap the box to open it! Subscribers can also win real-world prizes."),
			new Row("Tap the box to open it!")
		};

		/// <summary>
		/// The id's number indexes the rows array directly, so rowIds and the array must keep the
		/// same order and count; an id cast from a number past the last row throws.
		/// </summary>
		public Row GetRow(rowIds id)
		{
			return rows[(int)id];
		}
	}
}
