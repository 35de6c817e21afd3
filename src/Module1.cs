/*
 * Holds more native imports (C runtime memory, stdio, character and time calls, plus KERNEL32
 * pointer encoding) next to managed helpers for DBF records, SHP shapes, a shape tree and
 * module-load error reporting. The DBFInfo, SHPInfo, SHPObject, SHPTree and shape_tree_node
 * structs are read and written by raw byte offset, with each pointer field stored as a 32-bit int,
 * so the layout holds only in a 32-bit process. Their arrays come from malloc, calloc or realloc
 * and go back through free. SHPCreateObject fills an SHPObject that SHPDestroyObject later frees
 * array by array, and the tree helpers start from the root node pointer at offset 12 of SHPTree.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	/// <summary>
	/// Only a value produced by EncodePointer in this same process decodes back to the original
	/// pointer.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	public extern static unsafe void* DecodePointer(void* _Ptr);

	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void* EncodePointer(void* _Ptr);

	/// <summary>
	/// Takes a 32-bit byte count and returns null when the block cannot be allocated.
	/// </summary>
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe void* malloc(uint p0);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int islower(int p0);

	/// <summary>
	/// Returns the number of whole items read, which is below p2 at end of file or on error.
	/// </summary>
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe uint fread(void* p0, uint p1, uint p2, _iobuf* p3);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int isspace(int p0);

	/// <summary>
	/// Returns 0.0 when the text does not start with a number.
	/// </summary>
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe double atof(sbyte* p0);

	/// <summary>
	/// A null argument does nothing.
	/// </summary>
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe void free(void* p0);

	/// <summary>
	/// The returned tm lives in runtime-owned storage that the next call overwrites, so fields must
	/// be copied out before calling again.
	/// </summary>
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe tm* _localtime64(long* p0);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe long _time64(long* p0);

	/// <summary>
	/// Forwards to the 64-bit variant, so times past 2038 are still handled.
	/// </summary>
	internal static unsafe tm* localtime(long* _Time)
	{
		return _localtime64(_Time);
	}

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe uint fwrite(void* p0, uint p1, uint p2, _iobuf* p3);

	/// <summary>
	/// When _Time is non-null, the same 64-bit value is also stored there.
	/// </summary>
	internal static unsafe long time(long* _Time)
	{
		return _time64(_Time);
	}

	/// <summary>
	/// A null pMem gets a fresh malloc block; otherwise realloc keeps the old contents up to the
	/// smaller of the two sizes. The int size is reinterpreted as uint.
	/// </summary>
	internal static unsafe void* SfReallocDbf(void* pMem, int nNewSize)
	{
		if (pMem != null)
		{
			return realloc(pMem, (uint)nNewSize);
		}

		return malloc((uint)nNewSize);
	}

	/// <summary>
	/// Writes the buffered record back to the file only when the flag at offset 44 is non-zero.
	/// </summary>
	internal unsafe static void DBFFlushRecord(DBFInfo* psDBF)
	{
		if (*(int*)((nint)psDBF + 44) == 0)
		{
			return;
		}

		// The file position is the record index times the record length (offset 8) plus the header
		// length (offset 12). Record 3 with 50-byte records and a 97-byte header lands at byte
		// 247.
		int currentRecord = *(int*)((nint)psDBF + 40);
		// An index of -1 means no record is loaded, and the flag is left as it is. The flag is
		// cleared before writing, and the results of fseek and fwrite are not checked.
		if (currentRecord > -1)
		{
			*(int*)((nint)psDBF + 44) = 0;
			fseek((_iobuf*)(*(int*)psDBF), currentRecord * *(int*)((nint)psDBF + 8) + *(int*)((nint)psDBF + 12), 0);
			// Writes one record-length block from the buffer whose pointer is stored at offset 48.
			fwrite((void*)(*(int*)((nint)psDBF + 48)), (uint)(*(int*)((nint)psDBF + 8)), 1u, (_iobuf*)(*(int*)psDBF));
		}
	}

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe int strncmp(sbyte* p0, sbyte* p1, uint p2);

	/// <summary>
	/// Copies at most p2 bytes and adds no terminator when the source is at least that long.
	/// </summary>
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe sbyte* strncpy(sbyte* p0, sbyte* p1, uint p2);

	/// <summary>
	/// Requests a double with type code 78 and truncates toward zero: 12.9 gives 12 and -12.9 gives
	/// -12. A null result returns 0, which looks the same as a stored 0.
	/// </summary>
	internal unsafe static int DBFReadIntegerAttribute(DBFInfo* psDBF, int iRecord, int iField)
	{
		double* ptr = (double*)DBFReadAttribute(psDBF, iRecord, iField, 78);
		if (ptr == null)
		{
			return 0;
		}

		return (int)(*ptr);
	}

	/// <summary>
	/// Same pattern with code 68: the double is truncated to int, and null gives 0.
	/// </summary>
	internal unsafe static int DBFReadDateAttribute(DBFInfo* psDBF, int iRecord, int iField)
	{
		double* ptr = (double*)DBFReadAttribute(psDBF, iRecord, iField, 68);
		if (ptr == null)
		{
			return 0;
		}

		return (int)(*ptr);
	}

	/// <summary>
	/// Same code as the integer reader but without truncation; null gives 0.0.
	/// </summary>
	internal unsafe static double DBFReadDoubleAttribute(DBFInfo* psDBF, int iRecord, int iField)
	{
		double* ptr = (double*)DBFReadAttribute(psDBF, iRecord, iField, 78);
		if (ptr == null)
		{
			return 0.0;
		}

		return *ptr;
	}

	/// <summary>
	/// Returns DBFReadAttribute's pointer unchanged, null included.
	/// </summary>
	internal unsafe static sbyte* DBFReadStringAttribute(DBFInfo* psDBF, int iRecord, int iField)
	{
		return (sbyte*)DBFReadAttribute(psDBF, iRecord, iField, 67);
	}

	internal unsafe static sbyte* DBFReadLogicalAttribute(DBFInfo* psDBF, int iRecord, int iField)
	{
		return (sbyte*)DBFReadAttribute(psDBF, iRecord, iField, 76);
	}

	/// <summary>
	/// The field count is kept at offset 16 of DBFInfo.
	/// </summary>
	internal unsafe static int DBFGetFieldCount(DBFInfo* psDBF)
	{
		return *(int*)((nint)psDBF + 16);
	}

	/// <summary>
	/// The record count is kept at offset 4.
	/// </summary>
	internal unsafe static int DBFGetRecordCount(DBFInfo* psDBF)
	{
		return *(int*)((nint)psDBF + 4);
	}

	internal unsafe static int DBFWriteStringAttribute(DBFInfo* psDBF, int iRecord, int iField, sbyte* pszValue)
	{
		return DBFWriteAttribute(psDBF, iRecord, iField, pszValue);
	}

	internal unsafe static int DBFWriteNULLAttribute(DBFInfo* psDBF, int iRecord, int iField)
	{
		// Passing null as the value is what marks the field empty.
		return DBFWriteAttribute(psDBF, iRecord, iField, null);
	}

	/// <summary>
	/// Uppercases in place. It first walks to the terminating zero to get the length, then converts
	/// each character that both isalpha and islower accept; "ab1c" becomes "AB1C".
	/// </summary>
	internal unsafe static void str_to_upper(sbyte* @string)
	{
		sbyte* end = @string;
		while (*end != 0)
		{
			end++;
		}

		int length = (int)(end - @string);
		for (short i = 0; i < length; i++)
		{
			sbyte* ch = @string + i;
			if (isalpha(*ch) != 0 && islower(*ch) != 0)
			{
				*ch = (sbyte)toupper(*ch);
			}
		}
	}

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int isalpha(int p0);

	/// <summary>
	/// Origin 0 means the offset counts from the start of the file.
	/// </summary>
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe int fseek(_iobuf* p0, int p1, int p2);

	/// <summary>
	/// Placement form: size and tag are ignored and _Where is returned, so the object lives in
	/// memory the caller already owns and must release itself.
	/// </summary>
	internal static unsafe void* @new(uint _Size, void* _Where, ac.__clr_placement_new_t _Tag)
	{
		return _Where;
	}

	/// <summary>
	/// The tag-free placement form behaves the same way.
	/// </summary>
	internal static unsafe void* @new(uint _Size, void* _Where)
	{
		return _Where;
	}

	internal static unsafe void* @new(uint _Size, void* _Where, q.__clr_placement_new_t _Tag)
	{
		return _Where;
	}

	internal static unsafe void* @new(uint _Size, void* _Where, au.__clr_placement_new_t _Tag)
	{
		return _Where;
	}

	internal static unsafe void* @new(uint _Size, void* _Where, av.__clr_placement_new_t _Tag)
	{
		return _Where;
	}

	internal static unsafe void* @new(uint _Size, void* _Where, an.__clr_placement_new_t _Tag)
	{
		return _Where;
	}

	internal static unsafe void* @new(uint _Size, void* _Where, h.__clr_placement_new_t _Tag)
	{
		return _Where;
	}

	internal static unsafe void* @new(uint _Size, void* _Where, ah.__clr_placement_new_t _Tag)
	{
		return _Where;
	}

	/// <summary>
	/// May move the block; on failure it returns null and leaves the old block allocated.
	/// </summary>
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe void* realloc(void* p0, uint p1);

	/// <summary>
	/// Indices 0, 1 and 2 give stdin, stdout and stderr.
	/// </summary>
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe _iobuf* __acrt_iob_func(uint p0);

	/// <summary>
	/// Returns null when the file cannot be opened in the requested mode.
	/// </summary>
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe _iobuf* fopen(sbyte* p0, sbyte* p1);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int toupper(int p0);

	/// <summary>
	/// Allocates p0 × p1 bytes, all zeroed.
	/// </summary>
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe void* calloc(uint p0, uint p1);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe int fputc(int p0, _iobuf* p1);

	/// <summary>
	/// Same null-or-realloc rule as SfReallocDbf.
	/// </summary>
	internal static unsafe void* SfReallocShp(void* pMem, int nNewSize)
	{
		if (pMem != null)
		{
			return realloc(pMem, (uint)nNewSize);
		}

		return malloc((uint)nNewSize);
	}

	/// <summary>
	/// The header is written only when the flag at offset 96 is set, and first, while the handles
	/// at offsets 0 and 4 are still open.
	/// </summary>
	internal unsafe static void SHPClose(SHPInfo* psSHP)
	{
		if (*(int*)((nint)psSHP + 96) != 0)
		{
			SHPWriteHeader(psSHP);
		}

		// Frees the buffers at offsets 24 and 28, closes the handles at 4 and 0, then frees the
		// optional block at 100. The struct itself is freed last because every earlier step reads
		// fields from it.
		free((void*)(*(int*)((nint)psSHP + 24)));
		free((void*)(*(int*)((nint)psSHP + 28)));
		fclose((_iobuf*)(*(int*)((nint)psSHP + 4)));
		fclose((_iobuf*)(*(int*)psSHP));
		if (*(int*)((nint)psSHP + 100) != 0)
		{
			free((void*)(*(int*)((nint)psSHP + 100)));
		}

		free(psSHP);
	}

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = false, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static unsafe int fclose(_iobuf* p0);

	/// <summary>
	/// Copies the entity count (offset 16) and shape type (offset 8) out, skipping any null output
	/// pointer, so callers can ask for only what they need.
	/// </summary>
	internal unsafe static void SHPGetInfo(SHPInfo* psSHP, int* pnEntities, int* pnShapeType, double* padfMinBound, double* padfMaxBound)
	{
		if (pnEntities != null)
		{
			*pnEntities = *(int*)((nint)psSHP + 16);
		}
		if (pnShapeType != null)
		{
			*pnShapeType = *(int*)((nint)psSHP + 8);
		}
		// Minimum bounds come from offsets 32, 40, 48 and 56, and maximums from 64, 72, 80 and 88.
		// They fill four consecutive doubles in each output array, so each array needs room for
		// four values.
		if (padfMinBound != null)
		{
			*padfMinBound = *(double*)((nint)psSHP + 32);
		}
		if (padfMaxBound != null)
		{
			*padfMaxBound = *(double*)((nint)psSHP + 64);
		}
		if (padfMinBound != null)
		{
			*(double*)((nint)padfMinBound + 8) = *(double*)((nint)psSHP + 40);
		}
		if (padfMaxBound != null)
		{
			*(double*)((nint)padfMaxBound + 8) = *(double*)((nint)psSHP + 72);
		}
		if (padfMinBound != null)
		{
			*(double*)((nint)padfMinBound + 16) = *(double*)((nint)psSHP + 48);
		}
		if (padfMaxBound != null)
		{
			*(double*)((nint)padfMaxBound + 16) = *(double*)((nint)psSHP + 80);
		}
		if (padfMinBound != null)
		{
			*(double*)((nint)padfMinBound + 24) = *(double*)((nint)psSHP + 56);
		}
		if (padfMaxBound != null)
		{
			*(double*)((nint)padfMaxBound + 24) = *(double*)((nint)psSHP + 88);
		}
	}

	/// <summary>
	/// Allocates a zeroed 104-byte object and fills type (offset 0), id (4), part count (8), part
	/// start and part type arrays (12, 16), vertex count (20) and X/Y/Z/M arrays (24–36).
	/// </summary>
	internal unsafe static SHPObject* SHPCreateObject(int nSHPType, int nShapeId, int nParts, int* panPartStart, int* panPartType, int nVertices, double* padfX, double* padfY, double* padfZ, double* padfM)
	{
		SHPObject* ptr = (SHPObject*)calloc(1u, 104u);
		*(int*)ptr = nSHPType;
		*(int*)((nint)ptr + 4) = nShapeId;
		int hasM;
		int hasZ;
		// Types 13, 11, 15, 18 and 31 keep both Z and M input, types 23, 21, 25 and 28 keep only
		// M, and every other type keeps neither.
		switch (nSHPType)
		{
			case 13:
			case 11:
			case 15:
			case 18:
			case 31:
				hasM = 1;
				hasZ = 1;
				break;
			case 23:
			case 21:
			case 25:
			case 28:
				hasM = 1;
				hasZ = 0;
				break;
			default:
				hasM = 0;
				hasZ = 0;
				break;
		}

		// Part arrays exist only for types 3, 5, 23, 25, 13, 15 and 31. For every other type
		// nParts is ignored and offsets 8–16 stay zero from calloc.
		bool hasParts = nSHPType == 3 || nSHPType == 5 || nSHPType == 23 || nSHPType == 25 || nSHPType == 13 || nSHPType == 15 || nSHPType == 31;
		if (hasParts)
		{
			// At least one part is allocated. With nParts 0 the single part starts at vertex 0
			// with type 5; with nParts 3, three starts are copied, so panPartStart must then be
			// non-null.
			int partCount = ((1 > nParts) ? 1 : nParts);
			*(int*)((nint)ptr + 8) = partCount;
			int* partStarts = (int*)malloc((uint)(partCount * 4));
			*(int*)((nint)ptr + 12) = (int)partStarts;
			int* partTypes = (int*)malloc((uint)(partCount * 4));
			*(int*)((nint)ptr + 16) = (int)partTypes;
			*partStarts = 0;
			*partTypes = 5;
			// A null panPartType gives every copied part type 5.
			for (int i = 0; i < nParts; i++)
			{
				partStarts[i] = panPartStart[i];
				if (panPartType != null)
				{
					partTypes[i] = panPartType[i];
				}
				else
				{
					partTypes[i] = 5;
				}
			}
		}

		// With nVertices zero or below, no vertex arrays are allocated and their pointers stay
		// zero.
		if (nVertices > 0)
		{
			// Z and M arrays are allocated even for types that ignore them, and calloc keeps those
			// values at zero.
			double* valuesX = (double*)calloc(8u, (uint)nVertices);
			*(int*)((nint)ptr + 24) = (int)valuesX;
			double* valuesY = (double*)calloc(8u, (uint)nVertices);
			*(int*)((nint)ptr + 28) = (int)valuesY;
			double* valuesZ = (double*)calloc(8u, (uint)nVertices);
			*(int*)((nint)ptr + 32) = (int)valuesZ;
			double* valuesM = (double*)calloc(8u, (uint)nVertices);
			*(int*)((nint)ptr + 36) = (int)valuesM;
			// padfX and padfY are read for every vertex without a null check, so both must hold
			// nVertices values.
			for (int j = 0; j < nVertices; j++)
			{
				valuesX[j] = padfX[j];
				valuesY[j] = padfY[j];
				if (padfZ != null && hasZ != 0)
				{
					valuesZ[j] = padfZ[j];
				}

				if (padfM != null && hasM != 0)
				{
					valuesM[j] = padfM[j];
				}
			}
		}

		*(int*)((nint)ptr + 20) = nVertices;
		// Extents are computed only after every array and the vertex count are in place.
		SHPComputeExtents(ptr);
		return ptr;
	}

	/// <summary>
	/// Uses id -1, no parts and no M values; for part-based types the object still gets one default
	/// part.
	/// </summary>
	internal unsafe static SHPObject* SHPCreateSimpleObject(int nSHPType, int nVertices, double* padfX, double* padfY, double* padfZ)
	{
		return SHPCreateObject(nSHPType, -1, 0, null, null, nVertices, padfX, padfY, padfZ, null);
	}

	/// <summary>
	/// A null object is ignored. Each of the six arrays is freed only if its pointer is non-zero,
	/// then the object itself; all of it must come from the malloc family.
	/// </summary>
	internal unsafe static void SHPDestroyObject(SHPObject* psShape)
	{
		if (psShape == null)
		{
			return;
		}

		void* valuesX = (void*)(*(int*)((nint)psShape + 24));
		if (valuesX != null)
		{
			free(valuesX);
		}

		void* valuesY = (void*)(*(int*)((nint)psShape + 28));
		if (valuesY != null)
		{
			free(valuesY);
		}

		void* valuesZ = (void*)(*(int*)((nint)psShape + 32));
		if (valuesZ != null)
		{
			free(valuesZ);
		}

		void* valuesM = (void*)(*(int*)((nint)psShape + 36));
		if (valuesM != null)
		{
			free(valuesM);
		}

		void* partStarts = (void*)(*(int*)((nint)psShape + 12));
		if (partStarts != null)
		{
			free(partStarts);
		}

		void* partTypes = (void*)(*(int*)((nint)psShape + 16));
		if (partTypes != null)
		{
			free(partTypes);
		}

		free(psShape);
	}

	internal unsafe static void* SfReallocTree(void* pMem, int nNewSize)
	{
		if (pMem != null)
		{
			return realloc(pMem, (uint)nNewSize);
		}

		return malloc((uint)nNewSize);
	}

	/// <summary>
	/// The whole node tree from the root pointer at offset 12 is destroyed before the tree struct
	/// is freed.
	/// </summary>
	internal unsafe static void SHPDestroyTree(SHPTree* psTree)
	{
		SHPDestroyTreeNode((shape_tree_node*)(*(int*)((nint)psTree + 12)));
		free(psTree);
	}

	/// <summary>
	/// Boxes overlap unless one lies wholly past the other on some axis, and touching edges count
	/// as overlap. In one dimension, [0,1] and [1,2] give 1, while [0,1] and [2,3] give 0.
	/// </summary>
	internal unsafe static int SHPCheckBoundsOverlap(double* padfBox1Min, double* padfBox1Max, double* padfBox2Min, double* padfBox2Max, int nDimension)
	{
		for (int i = 0; i < nDimension; i++)
		{
			if (padfBox2Max[i] < padfBox1Min[i])
			{
				return 0;
			}

			if (padfBox1Max[i] < padfBox2Min[i])
			{
				return 0;
			}
		}

		return 1;
	}

	/// <summary>
	/// Checks X (min at 40, max at 72) and Y (48, 80) against bounds slots 0 and 1. Z (56, 88) is
	/// checked unless nDimension is 2, and M (64, 96) unless nDimension is 3; equal edges count as
	/// inside.
	/// </summary>
	internal unsafe static int SHPCheckObjectContained(SHPObject* psObject, int nDimension, double* padfBoundsMin, double* padfBoundsMax)
	{
		if (!(*(double*)((nint)psObject + 40) < *padfBoundsMin) && !(*(double*)((nint)psObject + 72) > *padfBoundsMax) && !(*(double*)((nint)psObject + 48) < *(double*)((nint)padfBoundsMin + 8)) && !(*(double*)((nint)psObject + 80) > *(double*)((nint)padfBoundsMax + 8)))
		{
			if (nDimension == 2)
			{
				return 1;
			}

			if (!(*(double*)((nint)psObject + 56) < *(double*)((nint)padfBoundsMin + 16)) && !(*(double*)((nint)psObject + 88) > *(double*)((nint)padfBoundsMax + 16)))
			{
				if (nDimension == 3)
				{
					return 1;
				}

				if (!(*(double*)((nint)psObject + 64) < *(double*)((nint)padfBoundsMin + 24)) && !(*(double*)((nint)psObject + 96) > *(double*)((nint)padfBoundsMax + 24)))
				{
					return 1;
				}

				return 0;
			}

			return 0;
		}

		return 0;
	}

	/// <summary>
	/// Starts at the root node stored at offset 12 and passes along the tree's fields at offsets 4
	/// and 8.
	/// </summary>
	internal unsafe static int SHPTreeAddShapeId(SHPTree* psTree, SHPObject* psObject)
	{
		return SHPTreeNodeAddShapeId((shape_tree_node*)(*(int*)((nint)psTree + 12)), psObject, *(int*)((nint)psTree + 4), *(int*)((nint)psTree + 8));
	}

	/// <summary>
	/// Comparator result: negative, zero or positive as left is below, equal to or above right; 3
	/// against 7 gives -4.
	/// </summary>
	internal unsafe static int compare_ints(void* left, void* right)
	{
		return *(int*)left - *(int*)right;
	}

	/// <summary>
	/// Works post-order: each child is trimmed first, and any child that reports itself empty is
	/// destroyed. Returns 1 when no children remain and the count at offset 64 is zero, which tells
	/// the parent to remove this node.
	/// </summary>
	internal unsafe static int SHPTreeNodeTrim(shape_tree_node* psTreeNode)
	{
		// The child count sits at offset 76, and the child pointer slots are stored inline from
		// offset 80.
		int* subNodeCount = (int*)((nint)psTreeNode + 76);
		int* subNodes = (int*)((nint)psTreeNode + 80);
		for (int i = 0; i < *subNodeCount; i++)
		{
			if (SHPTreeNodeTrim((shape_tree_node*)subNodes[i]) != 0)
			{
				SHPDestroyTreeNode((shape_tree_node*)subNodes[i]);
				// The last child pointer moves into the freed slot and the count drops. The i--
				// rechecks that slot because it now holds an unvisited child, so children A, B, C
				// with A empty become C, B.
				subNodes[i] = subNodes[*subNodeCount - 1];
				*subNodeCount = *subNodeCount - 1;
				i--;
			}
		}

		if (*subNodeCount == 0 && *(int*)((nint)psTreeNode + 64) == 0)
		{
			return 1;
		}

		return 0;
	}

	internal unsafe static void SHPTreeTrimExtraNodes(SHPTree* hTree)
	{
		// The root itself is never destroyed here, even when the trim reports it empty.
		SHPTreeNodeTrim((shape_tree_node*)(*(int*)((nint)hTree + 12)));
	}

	/// <summary>
	/// Same placement behaviour as the other overloads: _Where is returned untouched.
	/// </summary>
	internal static unsafe void* @new(uint _Size, void* _Where, ay.__clr_placement_new_t _Tag)
	{
		return _Where;
	}

	/// <summary>
	/// Always throws, carrying both the first failure and the one that followed it.
	/// </summary>
	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	/// <summary>
	/// Always throws; none of these helpers return normally.
	/// </summary>
	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds the handler to the list that ModuleUninitializer runs when the module is unloaded.
	/// </summary>
	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}
}
