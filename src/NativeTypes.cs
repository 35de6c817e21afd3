using System;
using System.Runtime.InteropServices;

// The native types Module1 takes by pointer or by value. Sizes cover the 32-bit offsets its code
// uses; the others are opaque.
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct kdu_coords { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct kdu_dims { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct kdu_codestream { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct jp2_locator { }
[StructLayout(LayoutKind.Sequential, Size = 104)] internal struct SHPObject { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct SHPTree { }
[StructLayout(LayoutKind.Sequential, Size = 96)] internal struct shape_tree_node { }
[StructLayout(LayoutKind.Sequential, Size = 108)] internal struct SHPInfo { }
[StructLayout(LayoutKind.Sequential, Size = 52)] internal struct DBFInfo { }
internal struct _s__ThrowInfo { }
internal struct __std_exception_data { }
internal struct _EXCEPTION_POINTERS { }
internal struct jp2_source { }
internal struct jp2_family_src { }
internal struct kdu_compressed_source { }
internal struct kdu_thread_env { }
internal struct kdu_thread_queue { }
internal struct kdu_params { }
internal struct siz_params { }
internal struct kdu_stripe_decompressor { }
internal struct _iobuf { }
internal struct tm { }
internal enum kdu_component_access_mode { }

namespace GeographicLib
{
	internal struct Geodesic { }
}

// Tags that pick the placement-new overloads of Module1.
internal class ac { internal struct __clr_placement_new_t { } }
internal class q { internal struct __clr_placement_new_t { } }
internal class au { internal struct __clr_placement_new_t { } }
internal class av { internal struct __clr_placement_new_t { } }
internal class an { internal struct __clr_placement_new_t { } }
internal class h { internal struct __clr_placement_new_t { } }
internal class ah { internal struct __clr_placement_new_t { } }
internal class ay { internal struct __clr_placement_new_t { } }

/// <summary>
/// The C++/CLI module's load and unload details.
/// </summary>
internal class CrtImplementationDetails
{
	internal class ModuleLoadException : Exception
	{
		public ModuleLoadException(string message) : base(message) { }

		public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
	}

	/// <summary>
	/// Keeps the exception that caused the failure as the inner one and the later one as
	/// NestedException.
	/// </summary>
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
		{
			NestedException = nestedException;
		}

		public Exception NestedException { get; }
	}

	internal class ModuleUninitializer
	{
		internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

		/// <summary>
		/// The handler runs when the process exits, or when the domain unloads if it is not the
		/// default one (which never raises DomainUnload).
		/// </summary>
		internal void AddHandler(EventHandler handler)
		{
			if (AppDomain.CurrentDomain.IsDefaultAppDomain())
			{
				AppDomain.CurrentDomain.ProcessExit += handler;
			}
			else
			{
				AppDomain.CurrentDomain.DomainUnload += handler;
			}
		}
	}
}
