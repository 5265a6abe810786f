namespace VeldaRia.Makinom
{
	/// <summary>
	/// Text codes.
	/// </summary>
	public static class TextCode
	{
		/// <summary>
		/// The close tag.
		/// </summary>
		public static string CloseTag=">";

		/// <summary>
		/// The data sub ID.
		/// </summary>
		public static string SubData="\" id=\"";

		/// <summary>
		/// The custom content.
		/// </summary>
		public static string CustomContent="\" content=\"";

		/// <summary>
		/// The quote.
		/// </summary>
		public static string Quote="\"";

		/// <summary>
		/// The quote close tag.
		/// </summary>
		public static string QuoteCloseTag="\">";

		/// <summary>
		/// The format separator.
		/// </summary>
		public static string FormatSeparator="#";



		/// <summary>
		/// The tooltip open.
		/// </summary>
		public static string TooltipOpen="<link=tooltip:";

		/// <summary>
		/// The tooltip close.
		/// </summary>
		public static string TooltipClose="</link>";



		/// <summary>
		/// The game time.
		/// </summary>
		public static string GameTime="<time>";

		/// <summary>
		/// The date.
		/// </summary>
		public static string Date="<date.";
		
		/// <summary>
		/// The local date.
		/// </summary>
		public static string DateLocal="<date.local=";

		/// <summary>
		/// The UTC date.
		/// </summary>
		public static string DateUTC="<date.utc=";



		/// <summary>
		/// The next text page.
		/// </summary>
		public static string NextPage="<#>";

		/// <summary>
		/// A wait time.
		/// </summary>
		public static string Wait="<wait=";

		/// <summary>
		/// Variable.
		/// </summary>
		public static string Variable="<var.";

		/// <summary>
		/// A variable string.
		/// </summary>
		public static string VariableString="<var.string=";

		/// <summary>
		/// A variable bool.
		/// </summary>
		public static string VariableBool="<var.bool=";

		/// <summary>
		/// A variable int.
		/// </summary>
		public static string VariableInt="<var.int=";

		/// <summary>
		/// A variable float as a customized int value, using format with '#' separated number per range after '=': '<values>#<min1>#<min2>...#<min', e.g. '<var.cint=1#0#25#50#70#90>' resulting in 1 for values between 0 and below 25, 2 for 25-50, 3 for 50-70 and 4 for 90+.
		/// </summary>
		public static string VariableCustomInt="<var.cint=";

		/// <summary>
		/// A variable float.
		/// </summary>
		public static string VariableFloat="<var.float=";

		/// <summary>
		/// A variable int as float.
		/// </summary>
		public static string VariableIFloat="<var.ifloat=";

		/// <summary>
		/// A variable float as a customized int value, using format with '#' separated number per range after '=': '<values>#<min1>#<min2>...#<min', e.g. '<var.cfloat=1.0#0.0#25.0#50.0#70.0#90.0>' resulting in 1 for values between 0 and below 25, 2 for 25-50, 3 for 50-70 and 4 for 90+.
		/// </summary>
		public static string VariableCustomFloat="<var.cfloat=";

		/// <summary>
		/// A variable Vector3.
		/// </summary>
		public static string VariableVector3="<var.vector3=";

		/// <summary>
		/// A variable Vector3's X value as float.
		/// </summary>
		public static string VariableVector3X="<var.vector3x=";

		/// <summary>
		/// A variable Vector3's Y value as float.
		/// </summary>
		public static string VariableVector3Y="<var.vector3y=";

		/// <summary>
		/// A variable Vector3's Z value as float.
		/// </summary>
		public static string VariableVector3Z="<var.vector3z=";

		/// <summary>
		/// Actor.
		/// </summary>
		public static string Actor="<actor.";

		/// <summary>
		/// Actor name.
		/// </summary>
		public static string ActorName="<actor.name=";

		/// <summary>
		/// Actor short name.
		/// </summary>
		public static string ActorShortName="<actor.shortname=";

		/// <summary>
		/// Actor description.
		/// </summary>
		public static string ActorDescription="<actor.desc=";

		/// <summary>
		/// Actor icon.
		/// </summary>
		public static string ActorIcon="<actor.icon=";

		/// <summary>
		/// An Actor's custom content.
		/// </summary>
		public static string ActorCustomContent="<actor.custom id=\"";

		/// <summary>
		/// Actor type name.
		/// </summary>
		public static string ActorTypeName="<actor.typename=";

		/// <summary>
		/// Actor type short name.
		/// </summary>
		public static string ActorTypeShortName="<actor.typeshortname=";

		/// <summary>
		/// Actor type description.
		/// </summary>
		public static string ActorTypeDescription="<actor.typedesc=";

		/// <summary>
		/// Actor type icon.
		/// </summary>
		public static string ActorTypeIcon="<actor.typeicon=";
		
		/// <summary>
		/// An Actor type's custom content.
		/// </summary>
		public static string ActorTypeCustomContent="<actor.typecustom id=\"";
	}
}
