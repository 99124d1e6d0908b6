namespace Melrilin.WebApp.Utility
{
	/// <summary>
	/// Watermark placement; MM is the first member and so the default value 0.
	/// </summary>
	public enum wmPosition
	{
		/// <summary>
		/// Middle
		/// </summary>
		MM,			
		/// <summary>
		/// Left Top
		/// </summary>
		LT,			
		/// <summary>
		/// Left Bottom
		/// </summary>
		LB,			
		/// <summary>
		/// Center Top
		/// </summary>
		CT,			
		/// <summary>
		/// Center Bottom
		/// </summary>
		CB,			
		/// <summary>
		/// Right Top
		/// </summary>
		RT,			
		/// <summary>
		/// Right Bottom
		/// </summary>
		RB			
	}
}
