/*
 * Declares native entry points that Module1 calls with no managed body. They cover C runtime
 * allocation and exception-object helpers from msvcrt.dll, the GeographicLib geodesic and UTM/UPS
 * routines, and KERNEL32 Sleep. Results come back as return values or through pointer arguments,
 * which must point at writable memory the caller owns. A Geodesic is built in caller-provided
 * storage by Geodesic_ctor, and that same address is the first argument to Geodesic_Direct and
 * Geodesic_Inverse.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Cdecl matches how msvcrt.dll exports its C functions, with the caller popping the arguments.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void _invalid_parameter_noinfo_noreturn();

    /// <summary>
    /// Unlike the neighbouring msvcrt.dll imports, this one is declared StdCall. p0 is the
    /// exception object and p1 the throw description that handlers are matched against.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    /// <summary>
    /// Carries no DllImport attribute, unlike the msvcrt.dll imports around it; p0 is the requested
    /// array size in bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* new_array(uint p0);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void __ExceptionPtrDestroy(void* p0);

    /// <summary>
    /// Sized release: p0 is the block and p1 its size in bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void delete(void* p0, uint p1);

    /// <summary>
    /// Copies the exception data at p0 into p1; each copy is later released with
    /// __std_exception_destroy.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    /// <summary>
    /// Copies the exception_ptr at p1 into the slot at p0; each copy is paired with
    /// __ExceptionPtrDestroy.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void __ExceptionPtrCopy(void* p0, void* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void* @new(uint p0);

    /// <summary>
    /// Argument order follows GeographicLib's UTMUPS::Forward. Latitude and longitude go in; zone,
    /// hemisphere flag, easting, northing, convergence and scale come out through p2–p7. p8 selects
    /// the zone and p9 the MGRS limits.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void UTMUPS_Forward(double p0, double p1, int* p2, bool* p3, double* p4, double* p5, double* p6, double* p7, int p8, [MarshalAs(UnmanagedType.U1)] bool p9);

    /// <summary>
    /// The inverse of UTMUPS_Forward: zone, hemisphere, easting and northing go in, and latitude,
    /// longitude, convergence and scale are written through p4–p7.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void UTMUPS_Reverse(int p0, [MarshalAs(UnmanagedType.U1)] bool p1, double p2, double p3, double* p4, double* p5, double* p6, double* p7, [MarshalAs(UnmanagedType.U1)] bool p8);

    /// <summary>
    /// Constructs into the memory at p0; p1 and p2 are the ellipsoid's equatorial radius and
    /// flattening, in GeographicLib's constructor order.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe GeographicLib.Geodesic* Geodesic_ctor(GeographicLib.Geodesic* p0, double p1, double p2);

    /// <summary>
    /// Takes the initialized Geodesic at p0 and the inputs in p1–p4, writes four results through
    /// p5–p8, and returns a double result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe double Geodesic_Direct(GeographicLib.Geodesic* p0, double p1, double p2, double p3, double p4, double* p5, double* p6, double* p7, double* p8, [MarshalAs(UnmanagedType.U1)] bool p9);

    /// <summary>
    /// Solves between the two points given by p1–p4; results are written through p5–p8 and the
    /// double return is GeographicLib's arc length.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe double Geodesic_Inverse(GeographicLib.Geodesic* p0, double p1, double p2, double p3, double p4, double* p5, double* p6, double* p7, double* p8);

    /// <summary>
    /// Sized array release; the overload below takes only the pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void delete_array(void* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void delete_array(void* p0);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static unsafe void __std_exception_destroy(__std_exception_data* p0);

    /// <summary>
    /// Blocks the calling thread for p0 milliseconds; called on the UI thread, it also freezes the
    /// window for that time.
    /// </summary>
    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void Sleep(uint p0);

    /// <summary>
    /// Ends the process with exit code p0 after C runtime cleanup, so managed code after the call
    /// never runs.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void exit(int p0);
}
