internal partial class Module1
{
	/// <summary>
	/// The working buffer DBFReadAttribute returns its values in. It is grown with SfReallocDbf and
	/// stays valid until the next call.
	/// </summary>
	internal static unsafe sbyte* pszStringField;

	internal static int nStringFieldLen;

	/// <summary>
	/// Makes iRecord the buffered record at offset 48, writing back a modified one first. Returns 0
	/// when the record cannot be read, which leaves no record buffered.
	/// </summary>
	internal unsafe static int DBFLoadRecord(DBFInfo* psDBF, int iRecord)
	{
		if (*(int*)((nint)psDBF + 40) == iRecord)
		{
			return 1;
		}

		DBFFlushRecord(psDBF);
		int recordLength = *(int*)((nint)psDBF + 8);
		if (fseek((_iobuf*)(*(int*)psDBF), iRecord * recordLength + *(int*)((nint)psDBF + 12), 0) != 0 || fread((void*)(*(int*)((nint)psDBF + 48)), (uint)recordLength, 1u, (_iobuf*)(*(int*)psDBF)) != 1)
		{
			*(int*)((nint)psDBF + 40) = -1;
			return 0;
		}

		*(int*)((nint)psDBF + 40) = iRecord;
		return 1;
	}

	/// <summary>
	/// Reads one attribute. 'N' (78) and 'D' (68) give a pointer to the double parsed from the
	/// field, anything else a pointer to the field's text without surrounding blanks. Both point
	/// into the working buffer. Null for a record or field out of range or a failed read.
	/// </summary>
	internal unsafe static void* DBFReadAttribute(DBFInfo* psDBF, int iRecord, int iField, int chReqType)
	{
		if (iRecord < 0 || iRecord >= *(int*)((nint)psDBF + 4) || iField < 0 || iField >= *(int*)((nint)psDBF + 16) || DBFLoadRecord(psDBF, iRecord) == 0)
		{
			return null;
		}

		int offset = ((int*)(*(int*)((nint)psDBF + 20)))[iField];
		int size = ((int*)(*(int*)((nint)psDBF + 24)))[iField];
		if (size >= nStringFieldLen)
		{
			nStringFieldLen = size * 2 + 10;
			pszStringField = (sbyte*)SfReallocDbf(pszStringField, nStringFieldLen);
		}

		strncpy(pszStringField, (sbyte*)(*(int*)((nint)psDBF + 48)) + offset, (uint)size);
		pszStringField[size] = 0;
		if (chReqType == 78 || chReqType == 68)
		{
			// The buffer holds at least 10 bytes and comes from malloc, so the double fits at its
			// start.
			*(double*)pszStringField = atof(pszStringField);
			return pszStringField;
		}

		sbyte* start = pszStringField;
		while (*start != 0 && isspace((byte)*start) != 0)
		{
			start++;
		}

		sbyte* end = start;
		while (*end != 0)
		{
			end++;
		}

		while (end > start && isspace((byte)end[-1]) != 0)
		{
			end--;
		}

		*end = 0;
		return start;
	}

	/// <summary>
	/// Writes text into a field, padded with blanks and cut at the field width; a null value blanks
	/// the field. iRecord equal to the record count appends a blank record. Returns 1, or 0 when
	/// the record or field is out of range, the record cannot be read or the text was cut.
	/// </summary>
	internal unsafe static int DBFWriteAttribute(DBFInfo* psDBF, int iRecord, int iField, void* value)
	{
		int recordCount = *(int*)((nint)psDBF + 4);
		if (iRecord < 0 || iRecord > recordCount || iField < 0 || iField >= *(int*)((nint)psDBF + 16))
		{
			return 0;
		}

		sbyte* record = (sbyte*)(*(int*)((nint)psDBF + 48));
		if (iRecord == recordCount)
		{
			DBFFlushRecord(psDBF);
			*(int*)((nint)psDBF + 4) = recordCount + 1;
			for (int i = 0; i < *(int*)((nint)psDBF + 8); i++)
			{
				record[i] = 32;
			}

			*(int*)((nint)psDBF + 40) = iRecord;
		}
		else if (DBFLoadRecord(psDBF, iRecord) == 0)
		{
			return 0;
		}

		sbyte* field = record + ((int*)(*(int*)((nint)psDBF + 20)))[iField];
		int size = ((int*)(*(int*)((nint)psDBF + 24)))[iField];
		sbyte* text = (sbyte*)value;
		int length = 0;
		while (text != null && length < size && text[length] != 0)
		{
			length++;
		}

		for (int j = 0; j < size; j++)
		{
			field[j] = (j < length) ? text[j] : (sbyte)32;
		}

		*(int*)((nint)psDBF + 44) = 1;
		return (text != null && text[length] != 0) ? 0 : 1;
	}

	/// <summary>
	/// Writes the 100-byte headers of the .shp and .shx files and the .shx index. Lengths and
	/// offsets are big-endian counts of 16-bit words, the rest is little-endian.
	/// </summary>
	internal unsafe static void SHPWriteHeader(SHPInfo* psSHP)
	{
		byte* header = stackalloc byte[100];
		int recordCount = *(int*)((nint)psSHP + 16);
		*(uint*)header = swap(9994u);
		*(uint*)(header + 24) = swap((uint)(*(int*)((nint)psSHP + 20) / 2));
		*(int*)(header + 28) = 1000;
		*(int*)(header + 32) = *(int*)((nint)psSHP + 8);
		// The header order is xmin, ymin, xmax, ymax, zmin, zmax, mmin, mmax.
		int[] boundOffsets = { 32, 40, 64, 72, 48, 80, 56, 88 };
		for (int i = 0; i < 8; i++)
		{
			*(double*)(header + 36 + i * 8) = *(double*)((nint)psSHP + boundOffsets[i]);
		}

		fseek((_iobuf*)(*(int*)psSHP), 0, 0);
		fwrite(header, 100u, 1u, (_iobuf*)(*(int*)psSHP));
		_iobuf* shx = (_iobuf*)(*(int*)((nint)psSHP + 4));
		*(uint*)(header + 24) = swap((uint)((100 + 8 * recordCount) / 2));
		fseek(shx, 0, 0);
		fwrite(header, 100u, 1u, shx);
		uint* index = (uint*)malloc((uint)(8 * recordCount));
		for (int j = 0; j < recordCount; j++)
		{
			index[j * 2] = swap((uint)(((int*)(*(int*)((nint)psSHP + 24)))[j] / 2));
			index[j * 2 + 1] = swap((uint)(((int*)(*(int*)((nint)psSHP + 28)))[j] / 2));
		}

		fwrite(index, 8u, (uint)recordCount, shx);
		free(index);
	}

	/// <summary>
	/// Frees a tree node with its sub-nodes, its shape-id list and the shape objects it holds.
	/// </summary>
	internal unsafe static void SHPDestroyTreeNode(shape_tree_node* psTreeNode)
	{
		for (int i = 0; i < *(int*)((nint)psTreeNode + 76); i++)
		{
			if (((int*)((nint)psTreeNode + 80))[i] != 0)
			{
				SHPDestroyTreeNode((shape_tree_node*)((int*)((nint)psTreeNode + 80))[i]);
			}
		}

		free((void*)(*(int*)((nint)psTreeNode + 68)));
		int* objects = (int*)(*(int*)((nint)psTreeNode + 72));
		if (objects != null)
		{
			for (int j = 0; j < *(int*)((nint)psTreeNode + 64); j++)
			{
				SHPDestroyObject((SHPObject*)objects[j]);
			}

			free(objects);
		}

		free(psTreeNode);
	}

	/// <summary>
	/// A node with the given bounds (four doubles each) and no shapes or sub-nodes.
	/// </summary>
	internal unsafe static shape_tree_node* SHPTreeNodeCreate(double* padfBoundsMin, double* padfBoundsMax)
	{
		double* node = (double*)calloc(1u, 96u);
		for (int i = 0; i < 4; i++)
		{
			node[i] = padfBoundsMin[i];
			node[i + 4] = padfBoundsMax[i];
		}

		return (shape_tree_node*)node;
	}

	/// <summary>
	/// Both halves start as the input bounds; then the longer of X and Y is cut in the middle, the
	/// first half keeping the low side.
	/// </summary>
	internal unsafe static void SHPTreeSplitBounds(double* padfBoundsMinIn, double* padfBoundsMaxIn, double* padfBoundsMin1, double* padfBoundsMax1, double* padfBoundsMin2, double* padfBoundsMax2)
	{
		for (int i = 0; i < 4; i++)
		{
			padfBoundsMin1[i] = padfBoundsMin2[i] = padfBoundsMinIn[i];
			padfBoundsMax1[i] = padfBoundsMax2[i] = padfBoundsMaxIn[i];
		}

		int axis = (padfBoundsMaxIn[0] - padfBoundsMinIn[0] > padfBoundsMaxIn[1] - padfBoundsMinIn[1]) ? 0 : 1;
		padfBoundsMax1[axis] = padfBoundsMin2[axis] = (padfBoundsMinIn[axis] + padfBoundsMaxIn[axis]) / 2.0;
	}

	/// <summary>
	/// Adds the object's shape id to the deepest node that holds it, at most nMaxDepth levels down,
	/// making the four quarter sub-nodes of a leaf when one of them holds it. Returns 1.
	/// </summary>
	internal unsafe static int SHPTreeNodeAddShapeId(shape_tree_node* psTreeNode, SHPObject* psObject, int nMaxDepth, int nDimension)
	{
		int* subNodes = (int*)((nint)psTreeNode + 80);
		if (nMaxDepth > 1 && *(int*)((nint)psTreeNode + 76) > 0)
		{
			for (int i = 0; i < *(int*)((nint)psTreeNode + 76); i++)
			{
				if (SHPCheckObjectContained(psObject, nDimension, (double*)subNodes[i], (double*)subNodes[i] + 4) != 0)
				{
					return SHPTreeNodeAddShapeId((shape_tree_node*)subNodes[i], psObject, nMaxDepth - 1, nDimension);
				}
			}
		}
		else if (nMaxDepth > 1)
		{
			// Two halves, then four quarters, each a min and a max of four doubles.
			double* halves = stackalloc double[16];
			double* quarters = stackalloc double[32];
			SHPTreeSplitBounds((double*)psTreeNode, (double*)psTreeNode + 4, halves, halves + 4, halves + 8, halves + 12);
			SHPTreeSplitBounds(halves, halves + 4, quarters, quarters + 4, quarters + 8, quarters + 12);
			SHPTreeSplitBounds(halves + 8, halves + 12, quarters + 16, quarters + 20, quarters + 24, quarters + 28);
			for (int j = 0; j < 4; j++)
			{
				if (SHPCheckObjectContained(psObject, nDimension, quarters + j * 8, quarters + j * 8 + 4) != 0)
				{
					for (int k = 0; k < 4; k++)
					{
						subNodes[k] = (int)SHPTreeNodeCreate(quarters + k * 8, quarters + k * 8 + 4);
					}

					*(int*)((nint)psTreeNode + 76) = 4;
					return SHPTreeNodeAddShapeId(psTreeNode, psObject, nMaxDepth, nDimension);
				}
			}
		}

		int count = *(int*)((nint)psTreeNode + 64) + 1;
		*(int*)((nint)psTreeNode + 64) = count;
		int* ids = (int*)SfReallocTree((void*)(*(int*)((nint)psTreeNode + 68)), count * 4);
		*(int*)((nint)psTreeNode + 68) = (int)ids;
		ids[count - 1] = *(int*)((nint)psObject + 4);
		if (*(int*)((nint)psTreeNode + 72) != 0)
		{
			int* objects = (int*)SfReallocTree((void*)(*(int*)((nint)psTreeNode + 72)), count * 4);
			*(int*)((nint)psTreeNode + 72) = (int)objects;
			objects[count - 1] = 0;
		}

		return 1;
	}

	/// <summary>
	/// Sets the object's minimum and maximum X, Y, Z and M from its vertices. With no vertices the
	/// extents are left as they are.
	/// </summary>
	internal unsafe static void SHPComputeExtents(SHPObject* psObject)
	{
		int count = *(int*)((nint)psObject + 20);
		for (int axis = 0; axis < 4 && count > 0; axis++)
		{
			double* values = (double*)(*(int*)((nint)psObject + 24 + axis * 4));
			double* min = (double*)((nint)psObject + 40 + axis * 8);
			double* max = (double*)((nint)psObject + 72 + axis * 8);
			*min = *max = values[0];
			for (int i = 1; i < count; i++)
			{
				if (values[i] < *min)
				{
					*min = values[i];
				}

				if (values[i] > *max)
				{
					*max = values[i];
				}
			}
		}
	}
}
