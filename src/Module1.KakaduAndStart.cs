/*
 * Declares the kdu_v7AR.dll calls that open a JP2 family source, read its header, build a
 * codestream and pull decoded stripes. It also holds a few more C runtime externs, byte-order
 * helpers, the program entry point and managed initializers for native structs. The kdu imports
 * use ThisCall, so each first pointer argument is the native object the call acts on. Structs such
 * as kdu_dims, kdu_codestream and jp2_locator get their starting field values from the small _ctor
 * helpers here before being passed by pointer. Main only picks which Form1 constructor to run,
 * based on whether command-line arguments were given.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using SegyJp2Viewer;

internal partial class Module1
{
	/// <summary>
	/// Builds a jp2_source in the memory at p0 supplied by the caller and returns a pointer to it.
	/// </summary>
	[DllImport("kdu_v7AR.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe jp2_source* jp2_source_ctor(jp2_source* p0);

	/// <summary>
	/// The U1 attribute marshals the result as a single byte, matching a native bool; the default
	/// 4-byte BOOL marshalling would also read neighbouring bytes.
	/// </summary>
	[DllImport("kdu_v7AR.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal extern static unsafe bool jp2_source_read_header(jp2_source* p0);

	/// <summary>
	/// Attaches the codestream handle at p0 to the compressed source p1; p2 is the optional thread
	/// environment.
	/// </summary>
	[DllImport("kdu_v7AR.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe void kdu_codestream_create(kdu_codestream* p0, kdu_compressed_source* p1, kdu_thread_env* p2);

	[DllImport("kdu_v7AR.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe void kdu_codestream_destroy(kdu_codestream* p0);

	/// <summary>
	/// The returned siz_params pointer is what kdu_params_get takes as its first argument to look
	/// up image size attributes.
	/// </summary>
	[DllImport("kdu_v7AR.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe siz_params* kdu_codestream_access_siz(kdu_codestream* p0);

	/// <summary>
	/// p1 selects the component; the result is written into the kdu_dims at p2, which kdu_dims_ctor
	/// can zero beforehand.
	/// </summary>
	[DllImport("kdu_v7AR.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe void kdu_codestream_get_dims(kdu_codestream* p0, int p1, kdu_dims* p2, [MarshalAs(UnmanagedType.U1)] bool p3);

	[DllImport("kdu_v7AR.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe int kdu_codestream_get_num_components(kdu_codestream* p0);

	/// <summary>
	/// Argument order is first component, component count, resolution levels to discard, quality
	/// layers, an optional region (p5) and the component access mode.
	/// </summary>
	[DllImport("kdu_v7AR.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe void kdu_codestream_apply_input_restrictions(kdu_codestream* p0, int p1, int p2, int p3, int p4, kdu_dims* p5, kdu_component_access_mode p6);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe void delete(void* p0);

	[DllImport("kdu_v7AR.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe kdu_stripe_decompressor* kdu_stripe_decompressor_ctor(kdu_stripe_decompressor* p0);

	/// <summary>
	/// The codestream in p1 is passed by value, a copy of its 4-byte handle, not a pointer to it.
	/// </summary>
	[DllImport("kdu_v7AR.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe void kdu_stripe_decompressor_start(kdu_stripe_decompressor* p0, kdu_codestream p1, [MarshalAs(UnmanagedType.U1)] bool p2, [MarshalAs(UnmanagedType.U1)] bool p3, kdu_thread_env* p4, kdu_thread_queue* p5, int p6);

	[DllImport("kdu_v7AR.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal extern static unsafe bool kdu_stripe_decompressor_finish(kdu_stripe_decompressor* p0);

	/// <summary>
	/// Fills per-component stripe buffers through p1 with heights, gaps, precisions and signedness
	/// in p2–p6; the bool result tells whether more stripes remain.
	/// </summary>
	[DllImport("kdu_v7AR.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal extern static unsafe bool kdu_stripe_decompressor_pull_stripe(kdu_stripe_decompressor* p0, float** p1, int* p2, int* p3, int* p4, int* p5, bool* p6);

	/// <summary>
	/// p1 is a null-terminated attribute name; p2 and p3 select the record and field, the value is
	/// written to p4, and the three flags control inheritance, extension and derivation.
	/// </summary>
	[DllImport("kdu_v7AR.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal extern static unsafe bool kdu_params_get(kdu_params* p0, sbyte* p1, int p2, int p3, int* p4, [MarshalAs(UnmanagedType.U1)] bool p5, [MarshalAs(UnmanagedType.U1)] bool p6, [MarshalAs(UnmanagedType.U1)] bool p7);

	/// <summary>
	/// p1 is the file path as null-terminated bytes; p2 controls whether seeking is allowed.
	/// </summary>
	[DllImport("kdu_v7AR.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe void jp2_family_src_open(jp2_family_src* p0, sbyte* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

	/// <summary>
	/// Closes what jp2_family_src_open opened on the same p0.
	/// </summary>
	[DllImport("kdu_v7AR.dll", CallingConvention = CallingConvention.ThisCall, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe void jp2_family_src_close(jp2_family_src* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe void* _getFiberPtrId();

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void _cexit();

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void abort();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void __security_init_cookie();

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe void** __current_exception_context();

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void terminate();

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe void** __current_exception();

	/// <summary>
	/// Reverses byte order by swapping the outer pair, then the inner pair. For example, 0x12345678
	/// becomes 0x78563412. It only permutes the array, so the result is the same whatever the host
	/// byte order.
	/// </summary>
	internal static uint swap(uint x)
	{
		byte[] bytes = BitConverter.GetBytes(x);
		byte first = bytes[0];
		bytes[0] = bytes[3];
		bytes[3] = first;
		byte second = bytes[1];
		bytes[1] = bytes[2];
		bytes[2] = second;
		return BitConverter.ToUInt32(bytes, 0);
	}

	/// <summary>
	/// Two-byte swap: 0x1234 becomes 0x3412.
	/// </summary>
	internal static ushort swap(ushort x)
	{
		byte[] bytes = BitConverter.GetBytes(x);
		byte first = bytes[0];
		bytes[0] = bytes[1];
		bytes[1] = first;
		return BitConverter.ToUInt16(bytes, 0);
	}

	/// <summary>
	/// The same swap, read back as signed: 0x0180 (384) becomes 0x8001, which is -32767.
	/// </summary>
	internal static short swap(short x)
	{
		byte[] bytes = BitConverter.GetBytes(x);
		byte first = bytes[0];
		bytes[0] = bytes[1];
		bytes[1] = first;
		return BitConverter.ToInt16(bytes, 0);
	}

	/// <summary>
	/// Packs exactly four bytes big-endian, the first in the high byte: bytes 1, 2, 3, 4 give
	/// 0x01020304 = 16909060. The byte casts make values above 127 count as 128–255 rather than
	/// negative. No terminator is checked, so four readable bytes are required.
	/// </summary>
	internal static unsafe uint jp2_4cc_to_int(sbyte* @string)
	{
		return (((byte)@string[0] * 256u + (byte)@string[1]) * 256u + (byte)@string[2]) * 256u + (byte)@string[3];
	}

	/// <summary>
	/// STAThread is required for Windows Forms, which needs a single-threaded apartment for its UI
	/// thread.
	/// </summary>
	[STAThread]
	internal static int Main(string[] args)
	{
		// Visual styles must be turned on before any form is created to affect its controls.
		Application.EnableVisualStyles();
		// This must run before the first window is created; called later, it throws
		// InvalidOperationException.
		Application.SetCompatibleTextRenderingDefault(false);
		if (args.Length == 0)
		{
			// With no arguments, the form starts through its parameterless constructor.
			Application.Run(new Form1());
		}
		else
		{
			// Any arguments at all are handed to the form unchanged.
			Application.Run(new Form1(args));
		}

		// Reached only after Application.Run returns, when the main form has closed.
		return 0;
	}

	/// <summary>
	/// Sets both 4-byte fields of the 8-byte struct to zero and returns the same pointer.
	/// </summary>
	internal static unsafe kdu_coords* kdu_coords_ctor(kdu_coords* coords)
	{
		*(int*)coords = 0;
		*(int*)((nint)coords + 4) = 0;
		return coords;
	}

	/// <summary>
	/// Zeroes all four 4-byte fields, 16 bytes in total.
	/// </summary>
	internal static unsafe kdu_dims* kdu_dims_ctor(kdu_dims* dims)
	{
		*(int*)dims = 0;
		*(int*)((nint)dims + 4) = 0;
		*(int*)((nint)dims + 8) = 0;
		*(int*)((nint)dims + 12) = 0;
		return dims;
	}

	/// <summary>
	/// Leaves the single 4-byte handle at zero, the empty state, before kdu_codestream_create fills
	/// it.
	/// </summary>
	internal static unsafe kdu_codestream* kdu_codestream_ctor(kdu_codestream* codestream)
	{
		*(int*)codestream = 0;
		return codestream;
	}

	/// <summary>
	/// Has no body; there are no fields to set up.
	/// </summary>
	internal static unsafe void jp2_family_src_ctor(jp2_family_src* source)
	{
	}

	/// <summary>
	/// Has no body, so it releases nothing.
	/// </summary>
	internal static unsafe void jp2_family_src_dtor(jp2_family_src* source)
	{
	}

	/// <summary>
	/// Zeroes the ints at offsets 0 and 4, sets the 64-bit value at offset 8 to -1 and the int at
	/// offset 16 to 0.
	/// </summary>
	internal static unsafe jp2_locator* jp2_locator_ctor(jp2_locator* locator)
	{
		*(int*)locator = 0;
		*(int*)((nint)locator + 4) = 0;
		*(long*)((nint)locator + 8L) = -1L;
		*(int*)((nint)locator + 16) = 0;
		return locator;
	}

	/// <summary>
	/// The 64-bit pos overwrites both ints at offsets 0 and 4, then offsets 8 and 16 are reset to
	/// the same -1 and 0 the constructor uses.
	/// </summary>
	internal static unsafe void jp2_locator_set_file_pos(jp2_locator* locator, long pos)
	{
		*(long*)locator = pos;
		*(long*)((nint)locator + 8L) = -1L;
		*(int*)((nint)locator + 16) = 0;
	}

	/// <summary>
	/// The bool returned by finish is discarded.
	/// </summary>
	internal static unsafe void kdu_stripe_decompressor_dtor(kdu_stripe_decompressor* decompressor)
	{
		kdu_stripe_decompressor_finish(decompressor);
	}
}
