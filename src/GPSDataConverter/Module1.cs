using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GPSDataConverter;

// The module's global functions: the entry point, operator new and delete, and the conversion rules of one group.
internal static unsafe class Module1
{
	/// <summary>
	/// One group's values; positive and negative are that group's two direction letters.
	/// </summary>
	internal delegate void Rule(double* decDeg, int* deg, int* min, double* decMin, double* decSec, sbyte* dir, char positive, char negative);

	[STAThread]
	private static void Main()
	{
		Application.Run(new Form1());
	}

	internal static void* @new(uint size)
	{
		// The size is cast to int; the memory comes back uninitialised.
		return (void*)Marshal.AllocHGlobal((int)size);
	}

	internal static void delete(void* p)
	{
		Marshal.FreeHGlobal((IntPtr)p);
	}

	// Decimal degrees, negative for the negative direction: direction, degrees, decimal minutes, minutes and decimal seconds.
	internal static void FromDecDeg(double* decDeg, int* deg, int* min, double* decMin, double* decSec, sbyte* dir, char positive, char negative)
	{
		*dir = (sbyte)(*decDeg < 0 ? negative : positive);
		// For -33.8675: S, 33 degrees, 0.8675 × 60 = 52.05 decimal minutes, 52 minutes, 0.05 × 60
		// = 3 seconds. The int casts truncate a non-negative value.
		double a = Math.Abs(*decDeg);
		*deg = (int)a;
		*decMin = (a - *deg) * 60;
		*min = (int)*decMin;
		*decSec = (*decMin - *min) * 60;
	}

	// Degrees, minutes or decimal seconds: decimal minutes and decimal degrees.
	internal static void FromDms(double* decDeg, int* deg, int* min, double* decMin, double* decSec, sbyte* dir, char positive, char negative)
	{
		*decMin = *min + *decSec / 60;
		*decDeg = (*deg + *decMin / 60) * (*dir == negative ? -1 : 1);
	}

	// Decimal minutes: minutes, decimal seconds and decimal degrees.
	internal static void FromDecMin(double* decDeg, int* deg, int* min, double* decMin, double* decSec, sbyte* dir, char positive, char negative)
	{
		*min = (int)*decMin;
		*decSec = (*decMin - *min) * 60;
		*decDeg = (*deg + *decMin / 60) * (*dir == negative ? -1 : 1);
	}

	// Direction: the sign of decimal degrees.
	internal static void FromDir(double* decDeg, int* deg, int* min, double* decMin, double* decSec, sbyte* dir, char positive, char negative)
	{
		*decDeg = Math.Abs(*decDeg) * (*dir == negative ? -1 : 1);
	}
}
