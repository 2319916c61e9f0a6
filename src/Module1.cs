/*
 * Declares the fixed-address state, native entry points and helpers that a mixed managed and
 * native module uses to set itself up and tear itself down in a process and its application
 * domains. Flags and resource handles such as ReentryFlag, IsActive, RegistrationCount and the
 * ResourceHandle fields are reset one at a time by the set_..._to_false and set_..._to_0 helpers.
 * Failure text reaches native callbacks through a GCHandle kept in the first four bytes of a
 * native struct: construct_handle creates it, write_string and read_string use it, and
 * destruct_handle frees it. The setup callback raises LiveRegistrations with Interlocked, and each
 * unload path lowers it, so on_last_unload runs only for the caller that brings it to zero. Other
 * helpers read native structs at fixed byte offsets and store pointers as 32-bit ints, so they
 * assume a 32-bit process.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.SymbolStore;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

internal static partial class Module1
{
	/// <summary>
	/// on_domain_unload swaps this from 0 to 1 with Interlocked.Exchange, so only the first caller
	/// to make the swap runs the teardown. set_check_not_in_special_domain_to_false puts it back to
	/// 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int ReentryFlag;

	[FixedAddressValueType]
	internal static ResourceHandle ResourceSlot;

	/// <summary>
	/// Cleared by set_last_notification_from_default_domain_to_false.
	/// </summary>
	[FixedAddressValueType]
	internal static bool IsActive;

	[FixedAddressValueType]
	internal static ResourceHandle ModuleResource;

	/// <summary>
	/// While this is 0, on_domain_unload returns without doing anything.
	/// set_second_domain_mode_in_progress_to_false sets it to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int RegistrationCount;

	[FixedAddressValueType]
	internal static ResourceHandle StateHandle;

	[FixedAddressValueType]
	internal static ResourceHandle UnloadHandle;

	/// <summary>
	/// Capacity of the domain exit list in slots. init_domain_exit_list sets it to 32 when it
	/// allocates the buffer.
	/// </summary>
	[FixedAddressValueType]
	internal static uint DomainExitListSize;

	/// <summary>
	/// Holds a GCHandle value as a 32-bit int, in the same layout that store_object_in_gc_handle
	/// and object_from_handle work on.
	/// </summary>
	[FixedAddressValueType]
	internal static ObjectHandleSlot ObjectSlot;

	/// <summary>
	/// Start of the 128-byte buffer from init_domain_exit_list. DomainExitListEnd starts equal to
	/// it, which marks the list as empty.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* DomainExitList;

	[FixedAddressValueType]
	internal static unsafe void* DomainExitListEnd;

	/// <summary>
	/// With ThisCall, the first pointer argument is passed as the native object's this pointer. The
	/// same holds for the other ThisCall imports from the native library.
	/// </summary>
	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "_fn_6003_1_ctor_0", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeBuffer* copy_buffer(NativeBuffer* target, NativeBuffer* source);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "_fn_6004_1_dtor_0", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void destroy_buffer(NativeBuffer* buffer);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "_fn_6005_1_c_str_0", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* buffer_c_str(NativeBuffer* buffer);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "_fn_6006_1_ctor_0", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeValue* Transfer(NativeValue* target, NativeValue* source);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "_fn_6007_1_ctor_0", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeHandleSet* copy_handle_set(NativeHandleSet* target, NativeHandleSet* source);

	/// <summary>
	/// Unlike free_block and free_memory, this also passes the block size to the native side.
	/// </summary>
	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6009_1_free_0", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void free_sized(void* ptr, int size);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6010_1_sizeof_0", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int native_status();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int release_native(void* ptr);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6011_1_det_0", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int compare_native(void* X, void* Y);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6012_1____Ala_0", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int invoke_native(void* matrix, void* matrix2, int a, void* matrix3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void destroy_job(NativeJob* _this);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeJob* construct_job(NativeJob* _this);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeStream* construct_stream(NativeStream* _this);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void destroy_stream(NativeStream* _this);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "_fn_6029_o_n_d_ctor_0", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void destroy_handle_set(NativeHandleSet* _this);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6031_1_free_0", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void free_block(void* ptr);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void destroy_session(NativeSession* _this);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeSession* construct_session(NativeSession* _this);

	/// <summary>
	/// Takes a byte count as uint. The native side decides what happens when the size is 0.
	/// </summary>
	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6043_1_malloc_0", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* malloc_block(uint size);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6072_1_free_0", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void free_memory(void* ptr);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void construct_descriptor(NativeDescriptor* _this);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int session_allocate(NativeSession* _this, byte* subtable, int subtableLength, double a, double b);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* session_text(NativeSession* _this);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool session_validate(NativeSession* _this, byte* subtable, int subtableLength);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int job_transform_code(NativeJob* _this, int subcode, byte* subtable, int subtable_length);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int job_apply_item(NativeJob* _this, NativeItem subcode);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int job_revert_item(NativeJob* _this, NativeItem subcode);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int job_transform(NativeJob* _this, byte* subtable, int subtableLength, double a, double b);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int job_deallocate(NativeJob* _this, int subscriptSize);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int job_allocate(NativeJob* _this, int subscriptSize);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int job_validate(NativeJob* _this, byte* subtable, int subtableLength);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* allocate_object(uint size);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeContext* create_context();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int read_status();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int read_result();

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_fn_6127_u_TlsFree", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int free_slot(int* dwTlsIndex, int bProcessTeardown);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_fn_6128_u_TlsGetValue", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int set_slot_value(int* dwTlsIndex, int lpTlsValue, int bProcessTeardown);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int release_pointer(void* ptr);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* module_path_name(void* executable_path, sbyte* library_path, sbyte* library_name);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_fn_6138_u_TlsAlloc", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int allocate_slot();

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_fn_6139_u_TlsSetValue", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* get_slot_value(uint index, void* value);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int last_status();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int query_release(NativeQuery* query);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int query_cursor(NativeQuery* query, NativeCursor* cursor);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* resolve_pointer(void* ptr);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_fn_6147_u_m_f_GetManagedModule", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* get_managed_module(void* module, uint mixedMode, uint flags);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_fn_6152_u_c__s_w_ResolveMethod", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int close_module(void* module);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_fn_6155_u_c__s_w_GetType", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int open_cursor(NativeCursor* cursor, NativeSource* source, uint first, uint second, void* data, NativeTarget* target, uint flags);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_fn_6159_u_c__s_w_CallMethod", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* encode_pointer(void* ptr);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_fn_6160_u_c__s_w_GetInterface", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* allocate_array(uint count, uint size);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_fn_6170_u_c_c_VAFindMethodRef", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint cursor_token(NativeCursor* signature);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_fn_6171_u_c__s_w_CreateDelegate", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeCursorResult* read_cursor(NativeCursor* pRef, NativeCursorResult* pResult, int skipClassCheck);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_fn_6174_u_c__s_w_Box", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeCursor* create_cursor(NativeQuery* query);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_fn_6177_u_ca_allocSafe", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* allocate_zeroed(int cbSize);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_fn_6185_u_m_f_GetMemberDef", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int execute_native(void* pAssembly, int cur, void* data);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* open_runtime();

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6202_d__t__c_exit", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void exit_native(int status);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void initialize_runtime();

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_fn_6217_d__d_TerminateProcess", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void terminate_native(uint uExitCode);

	/// <summary>
	/// not_default_hosted_setup_callback calls this with the text read back from its log handle,
	/// after any registration has been undone.
	/// </summary>
	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6219_d__f_LogAbortMessage", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void log_abort_message(string logMessage, Exception exceptionToPropagate);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6221_d__f_FailFast", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void fail_fast(string message);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6231_c_FinalAssemblySetup", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void final_assembly_setup();

	/// <summary>
	/// process_exit_hook_failed passes the exception that stopped setup first and the exception
	/// thrown during cleanup second. The second is null when the thrown object was not an
	/// Exception.
	/// </summary>
	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6234_d__f_OnAppDomainUnload", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void report_domain_unload(Exception nativeException, Exception managedException);

	/// <summary>
	/// closing_event_setup_fail_callback passes on_domain_unload here, so process close runs the
	/// same guarded teardown as a domain unload.
	/// </summary>
	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6235_d__f_RuntimeProcessClose", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void register_process_exit(EventHandler eventNativeHandler);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6237_d__n_SetDefaultAppDomainMode", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void set_default_domain_mode();

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6244_d__u_CorBindToRuntimeHostImpl", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int bind_runtime_host(NativeRequest* out_obj);

	[DllImport("BarcodesForDocuments.NF.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_fn_6247_d__e_coreclr_shutdown", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void shutdown_runtime();

	/// <summary>
	/// Reads the 32-bit value at byte offset 1084 of the descriptor and returns it as a char
	/// pointer. This is only valid while pointers are four bytes.
	/// </summary>
	internal static unsafe sbyte* get_managed_module_path(NativeDescriptor* result)
	{
		return (sbyte*)(*(int*)((byte*)result + 1084));
	}

	/// <summary>
	/// Bit 0 of flags decides whether the memory is also freed. With flags 1 the session is
	/// destroyed and freed; with 0 it is only destroyed. The pointer is returned in both cases, so
	/// after a free the caller may compare it but must not dereference it.
	/// </summary>
	internal static unsafe void* delete_in_place(NativeSession* @this, uint flags)
	{
		destroy_session(@this);
		if ((flags & 1U) != 0U)
		{
			free_memory(@this);
		}
		return @this;
	}

	internal static unsafe sbyte* channel_c_str(NativeChannel* @this)
	{
		// The channel holds a NativeBuffer 12 bytes in. Its C string comes from buffer_c_str on
		// that embedded buffer, not on the channel itself.
		return buffer_c_str((NativeBuffer*)((byte*)@this + 12));
	}

	/// <summary>
	/// Reads a begin pointer at offset 1108 and an end pointer at offset 1112, and returns the
	/// count of four-byte elements between them. For example, begin 0x1000 and end 0x1010 give
	/// (0x10) &gt;&gt; 2 = 4. A zero begin pointer gives 0 without reading the end pointer.
	/// </summary>
	internal static unsafe int stream_size(NativeStream* @this)
	{
		uint num = (uint)(*(int*)((byte*)@this + 1108));
		int result;
		if (num == 0U)
		{
			result = 0;
		}
		else
		{
			result = (*(int*)((byte*)@this + 1112) - (int)num >> 2);
		}
		return result;
	}

	/// <summary>
	/// Same pattern as the session overload: destroy, then free only when bit 0 of flags is set,
	/// and return the original pointer either way.
	/// </summary>
	internal static unsafe void* delete_in_place(NativeJob* @this, uint flags)
	{
		destroy_job(@this);
		if ((flags & 1U) != 0U)
		{
			free_memory(@this);
		}
		return @this;
	}

	/// <summary>
	/// Frees the block whose pointer sits at offset 4, if it is nonzero, then zeroes the words at
	/// 4, 8 and 12. After that the record reads as empty, and a second call frees nothing.
	/// </summary>
	internal static unsafe void release_storage(NativeRecord* @this)
	{
		uint num = (uint)(*(int*)((byte*)@this + 4));
		if (num != 0U)
		{
			free_memory((void*)num);
		}
		*(int*)((byte*)@this + 4) = 0;
		*(int*)((byte*)@this + 8) = 0;
		*(int*)((byte*)@this + 12) = 0;
	}

	/// <summary>
	/// Follows the same steps as release_storage: free the nonzero block at offset 4, then zero the
	/// words at 4, 8 and 12.
	/// </summary>
	internal static unsafe void free_storage(NativeRecord* @this)
	{
		uint num = (uint)(*(int*)((byte*)@this + 4));
		if (num != 0U)
		{
			free_memory((void*)num);
		}
		*(int*)((byte*)@this + 4) = 0;
		*(int*)((byte*)@this + 8) = 0;
		*(int*)((byte*)@this + 12) = 0;
	}

	[SpecialName]
	internal static unsafe NativeSlot* Assign(NativeSlot* @this, NativeSlot* rhs)
	{
		return @this;
	}

	[SpecialName]
	internal static unsafe NativeSpan* Copy(NativeSpan* @this, NativeSpan* rhs)
	{
		return @this;
	}

	[SpecialName]
	internal static unsafe NativeCell* Exchange(NativeCell* @this, NativeCell* rhs)
	{
		return @this;
	}

	internal static unsafe void check_current_status(NativeRecord* @this, NativeSlot2** first, NativeSlot2** last)
	{
	}

	/// <summary>
	/// count is not used. The whole items block goes straight to free_memory.
	/// </summary>
	internal static unsafe void vector_deallocate(NativeSlots* @this, NativeSlot2** items, uint count)
	{
		free_memory(items);
	}

	internal static unsafe void vector_push_back(NativeSlot2** @this, NativeSlot2** list_of_digits, NativeSlots* range_implicit_count_vector)
	{
	}

	internal static unsafe SlotRange retrieve_range(NativeSlot2*** @this, NativeSlot2*** list3)
	{
		return default(SlotRange);
	}

	internal static unsafe void vector_fill(NativeSlot2** @this, NativeSlot2** list_of_digits, NativeSlots* range_implicit_count_vector, SlotRange size)
	{
	}

	/// <summary>
	/// Turns an item count and a per-row limit into a row count, a column count and an outer size,
	/// all written back into the same struct. Row count is the division rounded up. A per-row value
	/// of 0 makes the integer division throw DivideByZeroException. This method returns true in
	/// every case that does not throw.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool calculate_layout(LayoutInfo* @this)
	{
		byte* layout = (byte*)@this;
		int itemCount = *(int*)layout;
		int perRow = *(int*)(layout + 4);

		// Example: 10 items at 4 per row gives 10 / 4 = 2, and the remainder of 2 raises it to 3
		// rows. With 3 items at 4 per row, 0 becomes 1 row.
		int rowCount = itemCount / perRow;
		*(int*)(layout + 56) = rowCount;
		if (itemCount % perRow != 0)
		{
			*(int*)(layout + 56) = rowCount + 1;
		}

		*(int*)(layout + 60) = perRow;
		int rows = *(int*)(layout + 56);
		// A single row holds only itemCount columns. So 3 items at 4 per row give 3 columns, not
		// 4.
		if (rows == 1)
		{
			*(int*)(layout + 60) = itemCount;
		}

		int cellHeight = *(int*)(layout + 12);
		*(int*)(layout + 68) = cellHeight;
		int cellWidth = *(int*)(layout + 8);
		*(int*)(layout + 64) = cellWidth;

		int columns = *(int*)(layout + 60);
		int gap = *(int*)(layout + 16);

		// Width is the margin at 28, plus the factor at 20 times columns times the value from
		// offset 12, plus a gap between each pair of columns, plus the margin at 32. Example:
		// margins 5 and 5, factor 1, 4 columns, value 10, gap 2 give 5 + (40 + 6 + 5) = 56.
		int width = *(int*)(layout + 28) + (*(int*)(layout + 20) * columns * cellHeight + (columns - 1) * gap + *(int*)(layout + 32));
		*(int*)(layout + 48) = width;

		// Height follows the same pattern with the margins at 36 and 40, the factor at 24, the
		// value from offset 8, rows, and the same gap.
		int height = *(int*)(layout + 36) + (*(int*)(layout + 24) * cellWidth * rows + (rows - 1) * gap + *(int*)(layout + 40));
		*(int*)(layout + 52) = height;

		// A nonzero byte at offset 44 swaps the two computed sizes, storing width as height and
		// height as width.
		if (*(layout + 44) != 0)
		{
			*(int*)(layout + 52) = width;
			*(int*)(layout + 48) = height;
		}
		return true;
	}

	/// <summary>
	/// Forwards to placement_new, passing the slot pointer as an int pointer, together with both
	/// extra arguments.
	/// </summary>
	internal static unsafe void* new_in_place(void** pp_new_space, void* particular_idx_ptr, void* fn_size_struct_ptr)
	{
		return placement_new((int*)pp_new_space, particular_idx_ptr, fn_size_struct_ptr);
	}

	/// <summary>
	/// Two-argument form of the same forward to placement_new.
	/// </summary>
	internal static unsafe void* new_in_place(void** pp_new_space, void* particular_idx_ptr)
	{
		return placement_new((int*)pp_new_space, particular_idx_ptr);
	}

	internal static unsafe int allocate_space_of_specified_size(NativeReport* report, uint void_ptr, void* fn_size_struct_ptr)
	{
		return 1;
	}

	/// <summary>
	/// Passes the three arguments straight to execute_native and returns its int result.
	/// </summary>
	internal static unsafe int _new_in_place(void* pp_new_space, int particular_idx_ptr, void* fn_size_struct_ptr)
	{
		return execute_native(pp_new_space, particular_idx_ptr, fn_size_struct_ptr);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool is_default_domain_state_set()
	{
		// uint.MaxValue in DefaultDomainState marks the not-set state, and only that value gives
		// false.
		return DefaultDomainState != uint.MaxValue;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool is_default_not_hosted_NI_module()
	{
		// True only when DefaultDomainState is exactly 1.
		return DefaultDomainState == 1U;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool two_default_and_not_hosted_NI_modules()
	{
		// True only when DefaultDomainState is exactly 0.
		return DefaultDomainState == 0U;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool are_module_handles_valid()
	{
		// uint.MaxValue in ModuleHandlesState marks the not-set state.
		return ModuleHandlesState != uint.MaxValue;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool are_at_least_2_NI_modules()
	{
		// Returns true when DefaultDomainState is unset or ModuleHandlesState is set. Otherwise it
		// returns true only when DefaultDomainState is neither 0 nor 1.
		if (DefaultDomainState == uint.MaxValue)
		{
			return true;
		}
		if (ModuleHandlesState != uint.MaxValue)
		{
			return true;
		}
		return DefaultDomainState != 1U && DefaultDomainState != 0U;
	}

	internal static unsafe int pin_and_return_int32(void* input)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool is_secondary_module_host_no_shutdown()
	{
		// True when process_setup_pending() holds and ProcessSetupDone is clear, or when
		// native_setup_pending() holds, NativeSetupDone is clear and SetupState is NotStarted.
		return (process_setup_pending() && !ProcessSetupDone)
			|| (native_setup_pending() && !NativeSetupDone && SetupState == NativeState.NotStarted);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool should_call_dispose_assemblies_for_default_nihost()
	{
		// Returns DefaultDomainEntered as it stands, without checking any other state.
		return DefaultDomainEntered;
	}

	internal static void set_second_domain_mode_in_progress_to_false()
	{
		// Clears RegistrationCount, so on_domain_unload ignores later unload events while it stays
		// 0.
		RegistrationCount = 0;
	}

	internal static void set_check_not_in_special_domain_to_false()
	{
		// Resets ReentryFlag to 0, so a later on_domain_unload can claim the teardown again.
		ReentryFlag = 0;
	}

	internal static void set_last_notification_from_default_domain_to_false()
	{
		// Clears IsActive.
		IsActive = false;
	}

	internal static void set_default_not_hosted_NI_managed_process_host_initialized_to_0()
	{
		// Resets StateHandle to its default value, not the field the method name suggests.
		StateHandle = default(ResourceHandle);
	}

	internal static void set_second_domain_NI_managed_initialized_host_to_0()
	{
		// Resets ModuleResource to its default value.
		ModuleResource = default(ResourceHandle);
	}

	internal static void set_second_domain_NI_managed_process_host_initialized_to_0()
	{
		// Resets UnloadHandle to its default value.
		UnloadHandle = default(ResourceHandle);
	}

	internal static void set_default_NI_module_host_initialized_to_0()
	{
		// Resets ResourceSlot to its default value.
		ResourceSlot = default(ResourceHandle);
	}

	internal static unsafe void default_appdomain_setup_fail_callback(NativeModule* log_file)
	{
		// The message is stored in the log handle before the step runs, so a later read_string on
		// that handle reports this step if setup_default_domain throws.
		write_string((NativeHandle*)log_file, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		setup_default_domain();
	}

	[DebuggerStepThrough]
	internal static unsafe void closing_event_setup_fail_callback(NativeModule* log_file)
	{
		// Same pattern: record which step is under way, then subscribe on_domain_unload to process
		// close.
		write_string((NativeHandle*)log_file, "The C++ module failed to load during registration for the unload events.\n");
		register_process_exit(new EventHandler(on_domain_unload));
	}

	internal static void process_exit_hook()
	{
		// Runs domain_teardown directly, without the ReentryFlag guard or the counter used by
		// on_domain_unload.
		domain_teardown();
	}

	/// <summary>
	/// Clears ProcessSetupDone and NativeSetupDone. The default domain mode is reset, and SetupState
	/// cleared, only when DomainModeSet was set, and DomainModeSet is then cleared so this runs once.
	/// </summary>
	internal static unsafe int OnProcessExit(void* sender)
	{
		// Teardown runs first, and only then are the done flags cleared. Code that checks those
		// flags during teardown still sees the setup as done.
		process_teardown();
		ProcessSetupDone = false;
		if (DomainModeSet)
		{
			set_default_domain_mode();
			SetupState = default(NativeState);
			DomainModeSet = false;
		}
		NativeSetupDone = false;
		return 0;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void on_domain_unload(object sender, EventArgs e)
	{
		// The Exchange runs only when RegistrationCount is nonzero, so a call while it is 0 leaves
		// ReentryFlag unchanged. Once a caller has set the flag to 1, every later call returns
		// here until the flag is reset.
		if (RegistrationCount != 0 && Interlocked.Exchange(ref ReentryFlag, 1) == 0)
		{
			// The counter is decremented before cleanup, and on_last_unload runs only when this caller
			// brought the count to zero.
			bool flag = Interlocked.Decrement(ref LiveRegistrations) == 0;
			// Teardown runs whether or not this caller reached zero. Only the final step depends
			// on the count.
			domain_teardown();
			if (flag)
			{
				on_last_unload();
			}
		}
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal static unsafe void process_exit_hook_failed(NativeModule* logfile_m, Exception exceptionPreventingShutdown)
	{
		try
		{
			// Undoes the increment made in not_default_hosted_setup_callback. The result is tested
			// before teardown so the zero check refers to this decrement.
			bool flag = Interlocked.Decrement(ref LiveRegistrations) == 0;
			process_exit_hook();
			if (flag)
			{
				on_last_unload();
			}
		}
		catch (Exception ex)
		{
			// Cleanup errors are reported rather than rethrown, so the caller still goes on to log
			// the original failure.
			report_domain_unload(exceptionPreventingShutdown, ex);
		}
		catch
		{
			// Catches thrown objects that are not an Exception; the cleanup error is then passed
			// as null.
			report_domain_unload(exceptionPreventingShutdown, null);
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void not_default_hosted_setup_callback(NativeModule* logfile_m_value)
	{
		// Records whether LiveRegistrations was raised, so the failure path only lowers a count
		// that this call raised.
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			write_string((NativeHandle*)logfile_m_value, "The C++ module failed to load.\n");
			// The increment and the flag update sit in a finally block of a constrained region, so
			// a thread abort cannot fall between them and leave the count and the flag out of
			// step.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref LiveRegistrations);
				flag = true;
			}
			// Any exception from here on lands in the catch blocks below, with flag already true.
			run_setup_steps(logfile_m_value);
		}
		catch (Exception exceptionPreventingShutdown)
		{
			if (flag)
			{
				// The registration is undone before the abort is logged. The text logged is the
				// last step message written to this handle.
				process_exit_hook_failed(logfile_m_value, exceptionPreventingShutdown);
			}
			log_abort_message(read_string((NativeHandle*)logfile_m_value), exceptionPreventingShutdown);
		}
		catch
		{
			if (flag)
			{
				process_exit_hook_failed(logfile_m_value, null);
			}
			// Same path for thrown objects that are not an Exception, with null in place of the
			// exception.
			log_abort_message(read_string((NativeHandle*)logfile_m_value), null);
		}
	}

	internal static unsafe NativeModule* construct_module(NativeModule* @this)
	{
		// The module is treated as a NativeHandle, so it shares the handle layout in its first
		// four bytes.
		construct_handle((NativeHandle*)@this);
		return @this;
	}

	internal static unsafe void destruct_module(NativeModule* @this)
	{
		destruct_handle((NativeHandle*)@this);
	}

	[DebuggerStepThrough]
	internal static unsafe NativeHandle* construct_handle(NativeHandle* @this)
	{
		// Allocates a normal GCHandle with no target and stores its value truncated to 32 bits in
		// the first word. write_string and read_string later turn that word back into the handle.
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(int*)@this = (int)value.ToPointer();
		return @this;
	}

	[DebuggerStepThrough]
	internal static unsafe void destruct_handle(NativeHandle* @this)
	{
		// Rebuilds the handle from the stored word and frees it. The word is then zeroed so that
		// no freed handle value stays in the struct.
		IntPtr value = new IntPtr(*(int*)@this);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Free();
		*(int*)@this = 0;
	}

	[DebuggerStepThrough]
	internal static unsafe NativeHandle* write_string(NativeHandle* @this, string text)
	{
		IntPtr value = new IntPtr(*(int*)@this);
		GCHandle gchandle = (GCHandle)value;
		// Replaces the handle's target. The string stays alive through the handle until it is
		// replaced or the handle is freed.
		gchandle.Target = text;
		return @this;
	}

	internal static unsafe string read_string(NativeHandle* @this)
	{
		IntPtr value = new IntPtr(*(int*)@this);
		GCHandle gchandle = (GCHandle)value;
		// Returns null when no string has been written. A target that is not a string makes the
		// cast throw InvalidCastException.
		return (string)gchandle.Target;
	}

	internal static unsafe void _register_execute_startup_hook()
	{
		// Passes the address of module_start to run_hook.
		run_hook(&module_start);
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool is_default_hosted_NI_module()
	{
		// Calls set_default_domain_state only when DefaultDomainState is not set yet, then reads it
		// again so the result reflects that setup.
		if (!is_default_domain_state_set())
		{
			set_default_domain_state();
		}
		return is_default_domain_state_set();
	}

	[DebuggerStepThrough]
	internal static unsafe int init_process_exit_list()
	{
		int result = 0;
		if (is_default_hosted_NI_module())
		{
			// 128 bytes holds 32 four-byte pointer slots, which matches the count of 32 stored in
			// ProcessExitListSize.
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			// Setting the end equal to the start marks the list as empty. When the state is not
			// set, the method returns 0 and allocates nothing.
			ProcessExitList = intPtr.ToPointer();
			ProcessExitListEnd = ProcessExitList;
			ProcessExitListSize = 32U;
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal static unsafe int init_domain_exit_list()
	{
		// Unlike init_process_exit_list, this returns 1 whether or not the buffer was allocated.
		if (is_default_hosted_NI_module())
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			DomainExitList = intPtr.ToPointer();
			DomainExitListEnd = DomainExitList;
			DomainExitListSize = 32U;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static unsafe void store_object_in_gc_handle(ObjectHandleSlot* @this, object obj)
	{
		*(int*)@this = 0;
		// The slot is zeroed first, so store_gc_handle starts from a slot that holds no handle.
		store_gc_handle(@this, obj);
	}

	[DebuggerStepThrough]
	internal static unsafe ValueType object_from_handle(ObjectHandleSlot* @this)
	{
		// A stored 0 means no handle, and the method returns null. Otherwise it returns the
		// GCHandle struct itself, boxed as a ValueType, not the object the handle targets.
		uint num = (uint)(*(int*)@this);
		ValueType result;
		if (num != 0U)
		{
			IntPtr value = new IntPtr((int)num);
			result = (ValueType)GCHandle.FromIntPtr(value);
		}
		else
		{
			result = null;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle get_module_handle()
	{
		// Uses the module that contains NativeMarker. Method tokens passed to
		// resolve_null_arg_pointer are looked up in that module.
		return typeof(NativeMarker).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	internal static unsafe delegate*<void*> resolve_null_arg_pointer(delegate*<void*> fn_ptr)
	{
		ModuleHandle moduleHandle = get_module_handle();
		// The pointer's value is read as a metadata method token and resolved in that module.
		// GetFunctionPointer then yields the callable entry address that is returned.
		RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)(void*)fn_ptr);
		IntPtr pointer = methodHandle.GetFunctionPointer();
		return (delegate*<void*>)pointer.ToPointer();
	}
}
