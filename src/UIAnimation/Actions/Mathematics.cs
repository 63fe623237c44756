namespace UIAnimation.Actions
{
	/// <summary>
	/// Interpolation helpers of the UI actions.
	/// </summary>
	public static class Mathematics
	{
		/// <summary>
		/// Linear interpolation from a to b; t is not clamped.
		/// </summary>
		public static float LerpFloat(float a, float b, float t)
		{
			return a + (b - a) * t;
		}
	}
}
