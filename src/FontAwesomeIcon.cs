/*
 * Pairs a typeface name with single-character glyph strings from the Unicode private-use range, so
 * icons can be shown as text drawn in that typeface.
 */
namespace BriroMex
{
	public class FontAwesomeIcon
	{
		/// <summary>
		/// The Icon strings only make sense when drawn in this typeface; another font may map them
		/// to other glyphs or none.
		/// </summary>
		public const string Typeface = "Segoe_Ui_Symbol";
		public static class Icon
		{
			public static string LeftArrow = "\uE0C0";
			public static string RightArrow = "\uF0A9";
			public static string Search = "\uF002";
			public static string Photo = "\uE156";
			public static string Heart = "\uF08A";
			public static string Bag = "\uF290";
			public static string SortIcon = "\uE169";
			public static string Setting = "\uE2F9";
			public static string IconForDot = "\uE21A";
			public static string Note = "\uE2F1";
			public static string Trash = "\uF014";
			public static string Ticked = "\uF00C";
			public static string Filter = "\uF0B0";
		}
	}
}
