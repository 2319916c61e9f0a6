using System.Runtime.InteropServices;

/// <summary>
/// Native records that Module1 handles only through pointers and byte offsets, so they declare no
/// fields. A Size covers the highest offset that Module1 reads, so a caller can hold one on the stack.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 72)]
internal struct LayoutInfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 1116)]
internal struct NativeStream
{
}

[StructLayout(LayoutKind.Sequential, Size = 1088)]
internal struct NativeDescriptor
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct NativeRecord
{
}

/// <summary>
/// A text buffer that keeps short text in itself.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct NativeBuffer
{
}

/// <summary>
/// Its NativeBuffer sits at byte offset 12.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct NativeChannel
{
}

/// <summary>
/// The handles below are one 32-bit word: a GCHandle stored as an int.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct NativeHandle
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct NativeModule
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ObjectHandleSlot
{
}

internal struct ResourceHandle
{
}

internal struct NativeHandleSet
{
}

internal struct NativeJob
{
}

internal struct NativeSession
{
}

internal struct NativeItem
{
}

internal struct NativeContext
{
}

internal struct NativeQuery
{
}

internal struct NativeCursor
{
}

internal struct NativeSource
{
}

internal struct NativeTarget
{
}

internal struct NativeCursorResult
{
}

internal struct NativeRequest
{
}

internal struct NativeSlot2
{
}

internal struct NativeSlots
{
}

internal struct SlotRange
{
}

internal struct NativeReport
{
}

/// <summary>
/// Names this module for get_module_handle.
/// </summary>
internal struct NativeMarker
{
}

/// <summary>
/// How far the default-domain setup has got.
/// </summary>
internal enum NativeState
{
    NotStarted = 0,
    Started = 1,
}
