using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal static partial class Module1
{
	/// <summary>
	/// uint.MaxValue marks the not-set state. nb() sets lv; nothing sets lm.
	/// </summary>
	[FixedAddressValueType]
	internal static uint lv = uint.MaxValue;

	[FixedAddressValueType]
	internal static uint lm = uint.MaxValue;

	/// <summary>
	/// Set while the process-wide setup stands.
	/// </summary>
	[FixedAddressValueType]
	internal static bool kn;

	/// <summary>
	/// Set while the native setup stands.
	/// </summary>
	[FixedAddressValueType]
	internal static bool kp;

	/// <summary>
	/// Set while the native setup came from the module start, so OnProcessExit resets the domain mode once.
	/// </summary>
	[FixedAddressValueType]
	internal static bool ky;

	/// <summary>
	/// Set once the default domain is entered.
	/// </summary>
	[FixedAddressValueType]
	internal static bool ko;

	[FixedAddressValueType]
	internal static NativeState ls;

	/// <summary>
	/// Live registrations.
	/// </summary>
	[FixedAddressValueType]
	internal static int kq;

	/// <summary>
	/// Begin, end and slot count of the process exit list. Native code puts its exit functions in it.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* li;

	[FixedAddressValueType]
	internal static unsafe void* lh;

	[FixedAddressValueType]
	internal static uint lg;

	internal static void nb()
	{
		lv = AppDomain.CurrentDomain.IsDefaultAppDomain() ? 1U : 0U;
	}

	/// <summary>
	/// The process-wide setup is still to do: the process exit list is not allocated.
	/// </summary>
	internal static unsafe bool h()
	{
		return li == null;
	}

	/// <summary>
	/// The native setup is still to do: the domain exit list is not allocated.
	/// </summary>
	internal static unsafe bool g()
	{
		return StateBuffer == null;
	}

	/// <summary>
	/// The default-domain setup.
	/// </summary>
	internal static void mr()
	{
		init_NIHost_two_NI();
		init_NIHost_two_NI_2();
		kn = true;
		kp = true;
		ky = true;
		ko = true;
		ls = NativeState.Started;
	}

	/// <summary>
	/// The setup steps. Each callback writes its message to the module before it works.
	/// </summary>
	internal static unsafe void c(NativeModule* module)
	{
		if (is_secondary_module_host_no_shutdown())
		{
			default_appdomain_setup_fail_callback(module);
		}
		RegistrationCount = 1;
		closing_event_setup_fail_callback(module);
	}

	/// <summary>
	/// The module start.
	/// </summary>
	internal static unsafe void c()
	{
		NativeModule module;
		construct_module(&module);
		try
		{
			not_default_hosted_setup_callback(&module);
		}
		finally
		{
			destruct_module(&module);
		}
	}

	internal static unsafe void a(delegate*<void> hook)
	{
		hook();
	}

	/// <summary>
	/// Runs the entries of an exit list last first, skipping empty slots, then frees the list.
	/// </summary>
	internal static unsafe void run_exit_list(void* begin, void* end)
	{
		for (IntPtr* entry = (IntPtr*)end; entry > begin;)
		{
			if (*--entry != IntPtr.Zero)
			{
				((delegate*<void>)*entry)();
			}
		}
		Marshal.FreeHGlobal((IntPtr)begin);
	}

	/// <summary>
	/// The domain teardown.
	/// </summary>
	internal static unsafe void ny()
	{
		run_exit_list(StateBuffer, StateBufferCopy);
		StateBuffer = null;
		StateBufferCopy = null;
		StateSize = 0U;
	}

	internal static unsafe void nt()
	{
		run_exit_list(li, lh);
		li = null;
		lh = null;
		lg = 0U;
	}

	/// <summary>
	/// Runs when the last registration goes.
	/// </summary>
	internal static unsafe void mz()
	{
		set_second_domain_mode_in_progress_to_false();
		if (should_call_dispose_assemblies_for_default_nihost())
		{
			ko = false;
			OnProcessExit(null);
		}
	}

	/// <summary>
	/// Stores a GCHandle for the object as a 32-bit word, as construct_handle does. A null object
	/// leaves the slot zero.
	/// </summary>
	internal static unsafe void a(ObjectHandleSlot* slot, object obj)
	{
		if (obj != null)
		{
			IntPtr value = (IntPtr)GCHandle.Alloc(obj);
			*(int*)slot = (int)value.ToPointer();
		}
	}

	/// <summary>
	/// Placement new: the object is built in the space given, and that space is returned.
	/// </summary>
	internal static unsafe void* a(int* space, void* index, void* size)
	{
		return space;
	}

	internal static unsafe void* a(int* space, void* index)
	{
		return space;
	}
}
