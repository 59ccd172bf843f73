/*
 * Holds the details of one error for display. Unset strings default to empty and the code defaults
 * to -1.
 */
namespace SELDAVO.Helpers
{
	public class ErrorViewModel
	{
		public string Heading;
		public string Text;
		public string Details;
		public int ErrorCode;

		public ErrorViewModel(string heading = "", string text = "",
			string details = "", int errorCode = -1)
		{
			Heading = heading;
			Text = text;
			Details = details;
			ErrorCode = errorCode;
		}
	}
}
