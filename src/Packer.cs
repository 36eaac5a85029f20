/*
 * Packs two to four values in 0–1 into one float. Each value is clamped, quantised and shifted
 * into its own bit field of an int, and the sum is converted to float. Every layout totals 24
 * bits, so the packed integer is exactly representable as a float.
 */
using UnityEngine;

public static class Packer
{
	public static float ToFloat( float x, float y, float z, float w )
	{
		x = Mathf.Clamp01( x );
		y = Mathf.Clamp01( y );
		z = Mathf.Clamp01( z );
		w = Mathf.Clamp01( w );
		// Each channel gets six bits: x=0.5 gives floor(31.5)=31 in bits 0–5, and w=1 gives 63 in
		// bits 18–23.
		return ( Mathf.FloorToInt( w * 63f ) << 18 ) + ( Mathf.FloorToInt( z * 63f ) << 12 ) + ( Mathf.FloorToInt( y * 63f ) << 6 ) + Mathf.FloorToInt( x * 63f );
	}
	public static float ToFloat( Vector4 factor )
	{
		return ToFloat( Mathf.Clamp01( factor.x ), Mathf.Clamp01( factor.y ), Mathf.Clamp01( factor.z ), Mathf.Clamp01( factor.w ) );
	}

	public static float ToFloat( float x, float y, float z )
	{
		x = Mathf.Clamp01( x );
		y = Mathf.Clamp01( y );
		z = Mathf.Clamp01( z );
		return ( Mathf.FloorToInt( z * 255f ) << 16 ) + ( Mathf.FloorToInt( y * 255f ) << 8 ) + Mathf.FloorToInt( x * 255f );
	}

	public static float ToFloat( float x, float y )
	{
		x = Mathf.Clamp01( x );
		y = Mathf.Clamp01( y );
		return ( Mathf.FloorToInt( y * 4095f ) << 12 ) + Mathf.FloorToInt( x * 4095f );
	}
}
